// Stand-in for DG.Tweening (DOTween, not available here): Transform.DOScale tweens the local scale over
// virtual time (ease OutQuad, DOTween's default), run by a hidden "[DOTween]" object kept across scenes.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public class Tween
	{
		internal Transform Target;
		internal Vector3 From, To;
		internal float Duration, Elapsed;
	}

	public class Tweener : Tween
	{
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			// The start scale is read here, at the call, whereas DOTween reads it when the tween
			// starts on its first update.
			var tween = new Tweener { Target = target, From = target.localScale, To = endValue, Duration = duration };
			DOTweenComponent.Add(tween);
			return tween;
		}
	}

	internal class DOTweenComponent : MonoBehaviour
	{
		private static DOTweenComponent _instance;
		private readonly List<Tween> _tweens = new List<Tween>();

		internal static void Add(Tween tween)
		{
			if (_instance == null)
			{
				var go = new GameObject("[DOTween]");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<DOTweenComponent>();
			}
			_instance._tweens.Add(tween);
		}

		private void Update()
		{
			foreach (var tween in _tweens.ToArray())
			{
				if (tween.Target == null)
				{
					_tweens.Remove(tween);
					continue;
				}
				tween.Elapsed += Time.deltaTime;
				float t = tween.Duration > 0f ? Mathf.Clamp01(tween.Elapsed / tween.Duration) : 1f;
				tween.Target.localScale = Vector3.LerpUnclamped(tween.From, tween.To, t * (2f - t));
				if (t >= 1f)
					_tweens.Remove(tween);
			}
		}
	}
}
