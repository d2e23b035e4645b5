// Stand-in for UnityEngine.Animator, AnimatorStateInfo, RuntimeAnimatorController and StateMachineBehaviour, plus
// AnimatorController, a small state machine the host defines in code (Unity engine is not available here). Each
// frame Host.AnimateSimulation steps every active, enabled animator once: it advances the state's time, takes the
// first transition whose condition holds (any-state ones first) without blending, and calls the behaviours.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
	}

	public class AnimatorController : RuntimeAnimatorController
	{
		internal class State
		{
			public string Name;
			public float Length;
			public bool Loop;
			public StateMachineBehaviour[] Behaviours;
		}

		internal class Transition
		{
			public State From, To;
			public int Parameter;
			public bool Negated, AtEnd;
		}

		internal readonly List<State> States = new List<State>();
		internal readonly List<Transition> Transitions = new List<Transition>();

		// The first state added is the default state.
		public AnimatorController AddState(string name, float length = 1f, bool loop = false, params StateMachineBehaviour[] behaviours)
		{
			States.Add(new State { Name = name, Length = length, Loop = loop, Behaviours = behaviours ?? new StateMachineBehaviour[0] });
			return this;
		}

		// from null: any state. condition null: at the end of `from` (normalized time 1); "P": trigger set, bool true,
		// float or int > 0; "!P": bool false, float or int <= 0. A trigger is reset when its transition is taken.
		public AnimatorController AddTransition(string from, string to, string condition = null)
		{
			bool negated = condition != null && condition.StartsWith("!");
			Transitions.Add(new Transition
			{
				From = from == null ? null : Find(from), To = Find(to), AtEnd = condition == null, Negated = negated,
				Parameter = condition == null ? 0 : Animator.StringToHash(negated ? condition.Substring(1) : condition)
			});
			return this;
		}

		private State Find(string name) => States.Find(s => s.Name == name) ?? throw new ArgumentException("No state " + name);
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}

	public struct AnimatorStateInfo
	{
		internal AnimatorStateInfo(string name, float normalizedTime, float length, bool loop)
		{
			shortNameHash = Animator.StringToHash(name);
			fullPathHash = Animator.StringToHash("Base Layer." + name);
			this.normalizedTime = normalizedTime;
			this.length = length;
			this.loop = loop;
		}

		public int shortNameHash { get; }
		public int fullPathHash { get; }
		public int tagHash => 0;
		// Whole part: completed loops; it keeps growing past 1.
		public float normalizedTime { get; }
		public float length { get; }
		public bool loop { get; }

		// Takes the state name or "Base Layer.Name".
		public bool IsName(string name)
		{
			int hash = Animator.StringToHash(name);
			return hash == shortNameHash || hash == fullPathHash;
		}
	}

	public class Animator : Behaviour
	{
		private static readonly List<Animator> All = new List<Animator>();
		private static readonly uint[] Crc = Enumerable.Range(0, 256).Select(n =>
		{
			uint c = (uint)n;
			for (int k = 0; k < 8; k++)
			{
				c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
			}
			return c;
		}).ToArray();

		[SerializeField]
		private RuntimeAnimatorController m_Controller;
		[SerializeField]
		private float m_Speed = 1f;

		private readonly Dictionary<int, float> _parameters = new Dictionary<int, float>();
		private readonly HashSet<int> _triggers = new HashSet<int>();
		private readonly List<StateMachineBehaviour[]> _behaviours = new List<StateMachineBehaviour[]>();
		private AnimatorController _machine;
		private AnimatorController.State _state;
		private float _time;

		public Animator()
		{
			All.Add(this);
		}

		public RuntimeAnimatorController runtimeAnimatorController { get => m_Controller; set => m_Controller = value; }
		public float speed { get => m_Speed; set => m_Speed = value; }

		// CRC-32 of the name.
		public static int StringToHash(string name)
		{
			uint c = 0xFFFFFFFFu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
			{
				c = Crc[(c ^ b) & 0xFF] ^ (c >> 8);
			}
			return (int)~c;
		}

		public void SetBool(string name, bool value) => SetFloat(name, value ? 1f : 0f);
		public void SetFloat(string name, float value) => _parameters[StringToHash(name)] = value;
		public float GetFloat(string name) => _parameters.TryGetValue(StringToHash(name), out float v) ? v : 0f;

		public void SetTrigger(string name)
		{
			_triggers.Add(StringToHash(name));
			SetFloat(name, 1f);
		}

		// This animator's own copies of the controller's behaviours (as Unity makes per animator).
		public T[] GetBehaviours<T>() where T : StateMachineBehaviour
		{
			Sync();
			return _behaviours.SelectMany(b => b).OfType<T>().ToArray();
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Sync();
			var state = _state ?? _machine?.States.FirstOrDefault();
			return state == null ? new AnimatorStateInfo() : Info(state);
		}

		private AnimatorStateInfo Info(AnimatorController.State state) =>
			new AnimatorStateInfo(state.Name, state == _state && state.Length > 0f ? _time / state.Length : 0f, state.Length, state.Loop);

		internal static void StepAll(float deltaTime)
		{
			All.RemoveAll(a => a == null);
			foreach (var animator in All.ToArray())
			{
				if (animator != null && animator.isActiveAndEnabled)
				{
					animator.Step(deltaTime);
				}
			}
		}

		internal static void ResetAll() => All.Clear();

		// The default state is entered on the first step; later steps advance time, then take a transition or update.
		private void Step(float deltaTime)
		{
			Sync();
			if (_machine == null || _machine.States.Count == 0)
			{
				return;
			}
			if (_state == null)
			{
				Enter(_machine.States[0]);
				return;
			}
			_time += deltaTime * m_Speed;
			var transition = _machine.Transitions.FirstOrDefault(t => t.From == null && t.To != _state && Holds(t))
				?? _machine.Transitions.FirstOrDefault(t => t.From == _state && Holds(t));
			if (transition == null)
			{
				Call(_state, (b, i) => b.OnStateUpdate(this, i, 0));
				return;
			}
			if (!transition.AtEnd && !transition.Negated && _triggers.Contains(transition.Parameter))
			{
				_parameters[transition.Parameter] = 0f;
			}
			Call(_state, (b, i) => b.OnStateExit(this, i, 0));
			Enter(transition.To);
		}

		private bool Holds(AnimatorController.Transition t)
		{
			if (t.AtEnd)
			{
				return _time >= _state.Length;
			}
			_parameters.TryGetValue(t.Parameter, out float v);
			return t.Negated ? v <= 0f : v > 0f;
		}

		private void Enter(AnimatorController.State state)
		{
			_state = state;
			_time = 0f;
			Call(state, (b, i) => b.OnStateEnter(this, i, 0));
		}

		private void Call(AnimatorController.State state, Action<StateMachineBehaviour, AnimatorStateInfo> call)
		{
			var info = Info(state);
			foreach (var behaviour in _behaviours[_machine.States.IndexOf(state)])
			{
				call(behaviour, info);
			}
		}

		// Follows a changed controller (starting over); behaviours are instantiated per animator, as in Unity.
		private void Sync()
		{
			var machine = m_Controller as AnimatorController;
			if (machine != _machine)
			{
				_machine = machine;
				_state = null;
				_behaviours.Clear();
			}
			while (_machine != null && _behaviours.Count < _machine.States.Count)
			{
				_behaviours.Add(_machine.States[_behaviours.Count].Behaviours.Select(b => Instantiate(b)).ToArray());
			}
		}
	}
}
