using UnityEngine;

/// <summary>
/// Start and Update are empty, so this component does nothing per frame.
/// </summary>
public class AnimationEventInstrument : MonoBehaviour
{
   // Use this for initialization
   private void Start()
   {
   }

   // Update is called once per frame
   private void Update()
   {
   }
}
