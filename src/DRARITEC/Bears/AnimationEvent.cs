using System;
using System.Collections;
using UnityEngine;

namespace DRARITEC.Bears
{
    /// <summary>
    /// A map spot where the controlled hero takes part in a scripted animation. While one runs,
    /// no hero takes control input; at its end the hero stands at OutsidePoint.
    /// </summary>
    public class AnimationEvent : MonoBehaviour
    {
        private static AnimationEvent _startedEvent;

        public Transform OutsidePoint;

        [SerializeField]
        private float _duration = 3f;

        public event Action AnimationEventStarted;

        /// <summary>
        /// A destroyed event counts as ended, since Unity compares destroyed objects equal to null.
        /// </summary>
        public static bool IsAnimationEventStarted
        {
            get { return _startedEvent != null; }
        }

        /// <summary>
        /// Called from an interactive zone's or object's event list.
        /// </summary>
        public void Play()
        {
            if (!IsAnimationEventStarted)
            {
                StartCoroutine(PlayCoroutine(EndlessLandscape.Instance.ActiveHero));
            }
        }

        private IEnumerator PlayCoroutine(PlayerControl hero)
        {
            _startedEvent = this;
            hero.CurrentAnimationEvent = this;
            if (AnimationEventStarted != null)
            {
                AnimationEventStarted();
            }

            yield return new WaitForSeconds(_duration);

            if (OutsidePoint != null)
            {
                hero.transform.position = OutsidePoint.position;
            }
            hero.CurrentAnimationEvent = null;
            _startedEvent = null;
        }
    }
}
