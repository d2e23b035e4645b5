/*
 * Fader that drives a child Animator's "closed" bool, setting it true to fade in and false to fade
 * out, after the base class updates state, UI and sound.
 */
using UnityEngine;

namespace DRARITEC.UI
{
    public class FaderWithAnimator : Fader
    {
        private Animator _animator;

        public override void Awake()
        {
            base.Awake();

            _animator = GetComponentInChildren<Animator>();
        }

        public override void FadeIn()
        {
            base.FadeIn();

            _animator.SetBool("closed", true);
        }

        public override void FadeOut()
        {
            base.FadeOut();

            _animator.SetBool("closed", false);
        }
    }
}
