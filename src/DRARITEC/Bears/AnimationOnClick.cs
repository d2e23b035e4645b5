using System;
using UnityEngine;

namespace DRARITEC.Bears
{
    /// <summary>
    /// Plays the Destroy animation of the animators below it when clicked, and tells the copies
    /// in the other tiles through Clicked.
    /// </summary>
    public class AnimationOnClick : MonoBehaviour
    {
        public event Action Clicked;

        public void OnClick()
        {
            foreach (var animator in GetComponentsInChildren<Animator>())
            {
                animator.SetTrigger("Destroy");
            }

            if (Clicked != null)
            {
                Clicked();
            }
        }
    }
}
