// Stand-in for the DOTween plugin (DG.Tweening): DOScale and DOLocalMoveY with SetEase and SetDelay, and DOKill.
// A tween runs from the value at its start to the end value over its duration after its delay, shaped by
// its ease, advanced each frame by a hidden [DOTween] object; it stops when its target is gone.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public enum Ease { OutElastic = 1, OutBounce, OutCirc }

	public class Tweener
	{
		internal Transform target;
		internal Func<Vector3> get;
		internal Action<Vector3> set;
		internal Vector3 from, to;
		internal float duration, delay, elapsed;
		Ease ease;
		bool started;

		public Tweener SetEase(Ease ease)
		{
			this.ease = ease;
			return this;
		}

		public Tweener SetDelay(float delay)
		{
			this.delay = delay;
			return this;
		}

		/// <summary>Advances the tween; false once it has ended or its target is gone.</summary>
		internal bool Advance(float dt)
		{
			if (target == null)
				return false;
			elapsed += dt;
			if (elapsed < delay)
				return true;
			if (!started)
			{
				started = true;
				from = get();
			}
			float t = duration > 0 ? Math.Min(1, (elapsed - delay) / duration) : 1;
			set(from + (to - from) * Shape(t));
			return t < 1;
		}

		float Shape(float t)
		{
			switch (ease)
			{
				case Ease.OutElastic:
					return t <= 0 || t >= 1 ? t : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * 2 * Math.PI / 3) + 1);
				case Ease.OutBounce:
					const float n = 7.5625f, d = 2.75f;
					if (t < 1 / d)
						return n * t * t;
					if (t < 2 / d)
						return n * (t -= 1.5f / d) * t + 0.75f;
					if (t < 2.5f / d)
						return n * (t -= 2.25f / d) * t + 0.9375f;
					return n * (t -= 2.625f / d) * t + 0.984375f;
				case Ease.OutCirc:
					return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
				default:
					return t;
			}
		}
	}

	public class DOTweenComponent : MonoBehaviour
	{
		static DOTweenComponent runner;
		static readonly List<Tweener> tweens = new List<Tweener>();

		internal static Tweener Add(Tweener tween)
		{
			if (runner == null)
			{
				GameObject hidden = new GameObject("[DOTween]");
				DontDestroyOnLoad(hidden);
				runner = hidden.AddComponent<DOTweenComponent>();
			}
			tweens.Add(tween);
			return tween;
		}

		internal static void Kill(Transform target) => tweens.RemoveAll(t => t.target == target);

		void Update()
		{
			foreach (Tweener tween in tweens.ToArray())
				if (!tween.Advance(Time.deltaTime))
					tweens.Remove(tween);
		}
	}

	public static class ShortcutExtensions
	{
		public static void DOKill(this Transform target) => DOTweenComponent.Kill(target);

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) => DOTweenComponent.Add(new Tweener
		{
			target = target, to = endValue, duration = duration,
			get = () => target.localScale,
			set = v => target.localScale = v
		});

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) => DOTweenComponent.Add(new Tweener
		{
			target = target, to = new Vector3(0, endValue, 0), duration = duration,
			get = () => new Vector3(0, target.localPosition.y, 0),
			set = v => target.localPosition = new Vector3(target.localPosition.x, snapping ? (float)Math.Round(v.y) : v.y, target.localPosition.z)
		});
	}
}
