/*
 * Two serializable settings records edited in the inspector: camera point, animator and delay for
 * a spared animation, and stage, delay and slot for placing the active hero.
 */
using System;

namespace DRARITEC.Bears
{
   [Serializable]
   public class SparedAnimation
   {
      public UnityEngine.Transform AnimationCameraPosition;
      public UnityEngine.Animator SparedAnimator;
      public float SparedAnimationDelay;
   }

   [Serializable]
   public class PutActiveHeroInSlotAction
   {
      public AnimationStages AnimationStage;
      public float Delay;
      public UnityEngine.Transform Slot;
   }
}
