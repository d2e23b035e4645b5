// Stand-in for Unity's physics and animation update (Unity engine is not available here): the Host's
// per-frame simulation steps. Each fixed step sends OnTriggerEnter/Stay/Exit (and the 2D forms) to both objects
// of every overlapping pair of live colliders where at least one is a trigger; each frame steps the animators.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Host
	{
		private static HashSet<(Component, Component, string)> _touching = new HashSet<(Component, Component, string)>();

		static partial void FixedStepSimulation()
		{
			Collider.All.RemoveAll(c => c == null);
			Collider2D.All.RemoveAll(c => c == null);
			var now = new List<(Component, Component, string)>();
			Touching(Collider.All.FindAll(c => c.IsLive), c => c.WorldShape, c => c.isTrigger, "", now);
			Touching(Physics2D.All2D(), c => c.WorldShape, c => c.isTrigger, "2D", now);
			var before = _touching;
			_touching = new HashSet<(Component, Component, string)>(now);
			foreach (var pair in before)
			{
				if (!_touching.Contains(pair))
				{
					SendTrigger(pair, "OnTriggerExit");
				}
			}
			foreach (var pair in now)
			{
				SendTrigger(pair, before.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			}
		}

		private static void Touching<T>(List<T> live, Func<T, Shape> shape, Func<T, bool> isTrigger, string suffix, List<(Component, Component, string)> into) where T : Component
		{
			var shapes = live.ConvertAll(c => shape(c));
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					if ((isTrigger(live[i]) || isTrigger(live[j])) && live[i].gameObject != live[j].gameObject && shapes[i].Overlaps(shapes[j], suffix != ""))
					{
						into.Add((live[i], live[j], suffix));
					}
				}
			}
		}

		private static void SendTrigger((Component a, Component b, string suffix) pair, string message)
		{
			if (pair.a != null && pair.a.gameObject.activeInHierarchy)
			{
				pair.a.gameObject.SendMessage(message + pair.suffix, pair.b, SendMessageOptions.DontRequireReceiver);
			}
			if (pair.b != null && pair.b.gameObject.activeInHierarchy)
			{
				pair.b.gameObject.SendMessage(message + pair.suffix, pair.a, SendMessageOptions.DontRequireReceiver);
			}
		}

		static partial void AnimateSimulation(float deltaTime)
		{
			Animator.StepAll(deltaTime);
		}

		static partial void ResetSimulation()
		{
			_touching.Clear();
			Collider.All.Clear();
			Collider2D.All.Clear();
			Camera.All.Clear();
			Animator.ResetAll();
			Shader.ResetAll();
			RenderSettings.fogColor = Color.gray;
			Gizmos.color = Color.white;
			Random.InitState(0);
		}
	}
}
