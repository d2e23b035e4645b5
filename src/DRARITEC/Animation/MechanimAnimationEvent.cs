using System;

using UnityEngine;

namespace DRARITEC.Animation
{
	/// <summary>
	/// Put on an Animator state named AnimationName. AnimationEventFrameReached fires once per visit
	/// when the normalized time reaches EventTime, or at the exit if the state ends earlier.
	/// </summary>
	public class MechanimAnimationEvent : StateMachineBehaviour
	{
		/// <summary>
		/// Seconds of the transitions out of these states (Unity's default transition length).
		/// </summary>
		public static readonly float TransitionDuration = 0.25f;

		public string AnimationName;
		public float EventTime = 0.5f;

		private bool _frameReached;

		public event Action<Animator, AnimatorStateInfo, int> StateExit;

		public event Action<Animator> AnimationEventFrameReached;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			_frameReached = false;
		}

		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if (stateInfo.normalizedTime >= EventTime)
			{
				ReachFrame(animator);
			}
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			ReachFrame(animator);
			StateExit?.Invoke(animator, stateInfo, layerIndex);
		}

		private void ReachFrame(Animator animator)
		{
			if (!_frameReached)
			{
				_frameReached = true;
				AnimationEventFrameReached?.Invoke(animator);
			}
		}
	}
}
