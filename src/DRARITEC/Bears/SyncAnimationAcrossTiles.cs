/*
 * Mirrors animation triggers between same-named copies of an object across landscape tiles. Start
 * finds the AnimationEvent two parents up and every other SyncAnimationAcrossTiles under
 * EndlessLandscape with the same name. When that event starts, Construct fires the "Construct"
 * trigger on those copies, and an AnimationOnClick click fires "Destroy" on them.
 */
using System.Collections.Generic;
using DRARITEC.Animation;
using UnityEngine;
using System.Linq;

namespace DRARITEC.Bears
{
    public class SyncAnimationAcrossTiles : MonoBehaviour 
    {
        private AnimationEvent _animationEvent;
        private List<SyncAnimationAcrossTiles> _correspondingAnimators;

        public Animator Animator { get; private set; }

        public void Start()
        {
            _animationEvent = transform.parent.parent.GetComponentInChildren<AnimationEvent>();

            // The match set excludes this instance and is taken once at Start, so copies created
            // later are not in the list.
            _correspondingAnimators = EndlessLandscape.Instance.GetComponentsInChildren<SyncAnimationAcrossTiles>()
                .Where(sa=>sa != this && sa.name == name)
                .ToList();
            _animationEvent.AnimationEventStarted += Construct;

            AnimationOnClick onClick = GetComponentInParent<AnimationOnClick>();
            if (onClick != null)
            {
                onClick.Clicked += Destroy;
            }

            Animator = GetComponent<Animator>();
        }

        public void Construct()
        {
            if (_correspondingAnimators != null)
            {
                foreach (var correspondingAnimator in _correspondingAnimators)
                {
                    correspondingAnimator.Animator.SetTrigger("Construct");    
                }
            }
            
        }

        private void Destroy()
        {
            foreach (var correspondingAnimator in _correspondingAnimators)
            {
                correspondingAnimator.Animator.SetTrigger("Destroy");
            }
        }
    }
}
