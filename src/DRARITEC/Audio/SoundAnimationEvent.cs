/*
 * Plays and stops a configured sound on a target object as an IAnimationEvent. Play starts the
 * sound only when it is not already playing, Stop halts it only when it is playing, and Leave
 * stops it with no check; Enter does nothing. The timing and animation-name values are only stored
 * and exposed here for whatever drives the event. TargetGameObject must be set before Play, Stop
 * or Leave, since each reads its transform.
 */
using DRARITEC.Animation;
using UnityEngine;

namespace DRARITEC.Audio
{
    public class SoundAnimationEvent : IAnimationEvent
    {
        [SerializeField] private GameObject _targetGameObject;
        [SerializeField] private Sound _sound = Sound.None;
        [SerializeField] private float _timeToPlay = 1f;
        [SerializeField] private float _timeToStop = -1f;
        [SerializeField] private string _animationName = string.Empty;

        public Sound Sound
        {
            get { return _sound; }
            set { _sound = value; }
        }

        public float TimeToPlay
        {
            get { return _timeToPlay; }
            set { _timeToPlay = value; }
        }

        public float TimeToStop
        {
            get { return _timeToStop; }
            set { _timeToStop = value; }
        }

        public string AnimationName
        {
            get { return _animationName; }
            set { _animationName = value; }
        }

        public GameObject TargetGameObject
        {
            get { return _targetGameObject; }
            set { _targetGameObject = value; }
        }

        public void Enter()
        {
        }

        public void Play()
        {
            // The guard keeps repeated Play calls from restarting or layering a sound that is
            // already playing.
            if (!_sound.IsPlaying())
            {
                _sound.Play(TargetGameObject.transform);
            }
        }

        public void Stop()
        {
            if (_sound.IsPlaying())
            {
                _sound.Stop(TargetGameObject.transform);
            }
        }

        public void Leave()
        {
            // Unlike Stop, there is no IsPlaying check here, so leaving always issues a stop on
            // the target's transform.
            _sound.Stop(TargetGameObject.transform);
        }
    }
}
