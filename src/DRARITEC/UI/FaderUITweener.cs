/*
 * Fader that plays its child UITweener forward to fade in and in reverse to fade out; the tweener
 * is looked up in Awake, so fades need Awake to have run.
 */
namespace DRARITEC.UI
{
    public class FaderUiTweener : Fader
    {
        private UITweener _tweener;

        public override void Awake()
        {
            base.Awake();
            
            _tweener = GetComponentInChildren<UITweener>();
        }

        public override void FadeIn()
        {
            base.FadeIn();

            _tweener.PlayForward();
        }
        
        public override void FadeOut()
        {
            base.FadeOut();

            _tweener.PlayReverse();
        }
    }
}
