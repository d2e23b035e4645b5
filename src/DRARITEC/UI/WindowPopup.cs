/*
 * Base for windowed popups that play show and hide sounds and block UI input while their tweens
 * run. On hide, the "Center" move tween and the "Fade" alpha tween play in reverse. When the move
 * tween finishes after a hide, the base Popup hide runs and the map may be reenabled, and UI input
 * is restored after a tween in either direction. A back press leads to Close.
 */
using System;
using DRARITEC.Audio;
using DRARITEC.Unity.Extensions;
using UnityEngine;

namespace DRARITEC.UI
{
   public abstract class WindowPopup : Popup
   {
      public event Action Closed;
      private bool _isHiding;
      private UITweener _moveTweener;
      private UITweener _alphaTweener;

      public override void Awake()
      {
         _moveTweener = gameObject.FindChildRecoursively("Center").GetComponent<UITweener>();
         _alphaTweener = gameObject.FindChildRecoursively("Fade").GetComponent<UITweener>();
         _moveTweener.AddOnFinished(TweenComplete);
         
         base.Awake();
      }

      public override void Show()
      {
         SoundExtensions.Play(Sound.PopupShow);
         
         UiController.DisableUi();
         _isHiding = false;
      }

      public override void Hide()
      {
         SoundExtensions.Play(Sound.PopupHide);
         
         UiController.DisableUi();

         _isHiding = true;
         _moveTweener.PlayReverse();
         _alphaTweener.PlayReverse();

         // Closed fires as soon as hiding starts, before the tweens finish.
         OnClosed();
      }

      void TweenComplete()
      {
         if (_isHiding)
         {
            base.Hide();

            UiController.EnableMap();
         }

         UiController.EnableUi();
      }

      protected void OnClosed()
      {
         if (Closed != null)
            Closed();
      }

      public override void OnBackPressed()
      {
         base.OnBackPressed();
         Close();
      }
   }
}
