/*
 * Forwards a curtain animation's completion to the parent Fader's OnFadeComplete.
 */
using UnityEngine;

namespace DRARITEC.UI
{
    public class CurtainsEventListener : MonoBehaviour 
    {
        public void AnimationComplete()
        {
            GetComponentInParent<Fader>().OnFadeComplete();
        }
    }
}
