using System.Collections.Generic;
using System.Linq;

using DRARITEC.Unity.AnimationUtils;

using UnityEngine;

namespace DRARITEC.Animation
{
	/// <summary>
	/// Drives AnimationEvents from the Animator on this object or below: Enter when the event's
	/// state (AnimationName) starts, Play and Stop when its normalized time passes TimeToPlay and
	/// TimeToStop (a negative time never fires), Leave when the state ends. The events are restored
	/// in Awake from the XML settings named after this object's prefab.
	/// </summary>
	public class BaseAnimationController : MonoBehaviour
	{
		#region Fields
		#region Private
		private readonly List<AnimatorState> _states = new List<AnimatorState>();
		private Animator _animator;
		private AnimatorState _currentState;
		private bool _isEnabled = true;
		#endregion Private
		#endregion Fields



		#region Properties
		#region Public

		public List<IAnimationEvent> AnimationEvents { get; set; } = new List<IAnimationEvent>();
		#endregion Public
		#endregion Properties



		#region MonoBehaviours

		public void Awake()
		{
			_animator = GetComponentInChildren<Animator>();
			AnimationXMLSerializer.RestoreSettings(this);

			foreach (var events in AnimationEvents.GroupBy(e => e.AnimationName))
			{
				var state = new AnimatorState(events.Key, null);
				foreach (var e in events)
				{
					state.AddEnterHandler(e.Enter);
					if (e.TimeToPlay >= 0)
					{
						state.AddHandler(e.TimeToPlay, e.Play);
					}
					if (e.TimeToStop >= 0)
					{
						state.AddHandler(e.TimeToStop, e.Stop);
					}
					state.AddLeaveHandler(e.Leave);
				}
				_states.Add(state);
			}
		}

		/// <summary>
		/// A state whose normalized time went back was entered again, so it is left and entered anew.
		/// </summary>
		public void Update()
		{
			if (!_isEnabled || _animator == null || !_animator.isActiveAndEnabled)
			{
				return;
			}

			var info = _animator.GetCurrentAnimatorStateInfo(0);
			var state = _states.FirstOrDefault(s => info.IsName(s.FullPath));
			if (_currentState != null && (state != _currentState || info.normalizedTime < _currentState.LastUpdateTime))
			{
				LeaveCurrentState();
			}

			if (state != null)
			{
				if (_currentState == null)
				{
					_currentState = state;
					state.Enter();
				}
				state.AnimatorStateInfo = info;
				state.Update();
			}
		}

		/// <summary>
		/// A disabled object leaves its state, as Unity's Animator does.
		/// </summary>
		public void OnDisable()
		{
			LeaveCurrentState();
		}
		#endregion MonoBehaviours



		#region Methods
		#region Public

		public void Enable()
		{
			_isEnabled = true;
		}

		/// <summary>
		/// The current state's events are left, so their sounds and effects stop.
		/// </summary>
		public void Disable()
		{
			_isEnabled = false;
			LeaveCurrentState();
		}
		#endregion Public



		#region Private

		private void LeaveCurrentState()
		{
			if (_currentState != null)
			{
				_currentState.Leave();
				_currentState = null;
			}
		}
		#endregion Private
		#endregion Methods
	}//class BaseAnimationController
}//namespace DRARITEC.Animation
