// Stand-in for UnityEngine's Coroutine and yield instructions (Unity engine is not available here): the host's
// frame loop resumes a coroutine when what it yielded is ready.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset()
		{
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int m_scene, m_frame;

		public bool isDone { get; internal set; }
		/// <summary>
		/// Stays 0.9 until the host marks the load done and sets 1, where Unity's progress climbs
		/// from 0 as the load goes on.
		/// </summary>
		public float progress { get; internal set; } = 0.9f;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		readonly IEnumerator m_routine;
		internal object m_wait;
		internal int m_frame;
		internal double m_until;
		internal bool m_done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_routine = routine;
		}

		internal void Step()
		{
			bool more;
			try
			{
				more = m_routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more || m_done)
			{
				m_done = true;
				foreach (var c in Host.s_coroutines.ToArray())
					if (c.m_wait == this && !c.m_done)
						c.Step();
				return;
			}
			m_wait = m_routine.Current;
			if (m_wait is IEnumerator e2 && !(m_wait is CustomYieldInstruction))
				m_wait = m_owner.StartCoroutine(e2);
			m_frame = Host.s_frame;
			if (m_wait is WaitForSeconds w)
				m_until = Host.s_time + w.m_Seconds;
		}

		/// <summary>phase 1: after Update, 2: end of frame.</summary>
		internal bool Ready(int phase)
		{
			if (m_wait is WaitForEndOfFrame)
				return phase == 2;
			if (phase != 1)
				return false;
			switch (m_wait)
			{
				case WaitForSeconds _:
					return Host.s_frame > m_frame && Host.s_time >= m_until - 1e-6;
				case Coroutine c:
					return c.m_done;
				case AsyncOperation op:
					return op.isDone;
				case CustomYieldInstruction y:
					return !y.keepWaiting;
				default:
					return Host.s_frame > m_frame;
			}
		}
	}
}
