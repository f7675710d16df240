// Stand-in for DOTween's core (DG.Tweening): Tween/Tweener, Ease, RotateMode, TweenCallback, SetEase/OnComplete, and the frame runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public enum Ease { Linear, OutQuad }
	public enum RotateMode { Fast }

	public abstract class Tween
	{
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
	}

	// Reads its start value on its first frame, then moves to the end over duration; dropped without a callback once
	// its target is destroyed.
	public sealed class Tweener : Tween
	{
		readonly UnityEngine.Object target;
		readonly float duration;
		readonly Func<Action<float>> begin;
		Action<float> apply;
		float elapsed;

		internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
		{
			this.target = target; this.duration = duration; this.begin = begin;
			TweenRunner.Add(this);
		}

		internal bool TargetGone { get { return target == null; } }

		// True when finished.
		internal bool Step(float dt)
		{
			if (apply == null) apply = begin();
			elapsed += dt;
			float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
			apply(Evaluate(t));
			return t >= 1;
		}

		float Evaluate(float t) { return ease == Ease.OutQuad ? t * (2 - t) : t; }
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	// Steps every live tween each frame from a hidden object kept across scenes.
	public sealed class TweenRunner : MonoBehaviour
	{
		static TweenRunner runner;
		static readonly List<Tweener> tweens = new List<Tweener>();

		internal static void Add(Tweener t)
		{
			if (runner == null)
			{
				var go = new GameObject("[DOTween]");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<TweenRunner>();
			}
			tweens.Add(t);
		}

		void Update()
		{
			foreach (var t in tweens.ToArray())
			{
				try
				{
					if (!t.TargetGone && !t.Step(Time.deltaTime)) continue;
					tweens.Remove(t);
					if (!t.TargetGone && t.onComplete != null) t.onComplete();
				}
				catch (Exception e) { tweens.Remove(t); Debug.LogError(e.ToString()); }
			}
		}
	}
}
