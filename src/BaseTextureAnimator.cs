/*
 * Scrolls this object's main texture offset by OffsetSpeed UV units per second.
 */
using UnityEngine;

public class BaseTextureAnimator: MonoBehaviour
{
   public Vector2 OffsetSpeed;

   void Update()
   {
      GetComponent<Renderer>().material.mainTextureOffset += OffsetSpeed*Time.deltaTime;
   }
}
