// Stand-in for DOTween: a small working tween engine, advanced by the frame loop (Engine.Frame).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum Ease
	{
		Linear
	}

	public class Tween
	{
		internal Component target;
		internal float duration, elapsed;
		internal bool done;
		internal Action<float> apply;
		Action onComplete;

		/// <summary>
		/// Every tween here runs linearly, and the chosen ease is ignored. DOTween shapes tweens by
		/// their ease, which is OutQuad when none is set.
		/// </summary>
		public Tween SetEase(Ease ease) => this;

		public Tween OnComplete(Action action)
		{
			onComplete = action;
			return this;
		}

		// Sends the target to the end value now and tweens it back to where it was.
		public Tween From()
		{
			var forward = apply;
			apply = t => forward(1 - t);
			apply(0);
			return this;
		}

		internal virtual void Goto(float time) => apply(duration > 0 ? Mathf.Clamp01(time / duration) : 1);

		internal void Step(float deltaTime)
		{
			elapsed += deltaTime;
			Goto(elapsed);
			if (elapsed < duration) return;
			done = true;
			onComplete?.Invoke();
		}
	}

	public class Sequence : Tween
	{
		List<(float at, Tween tween)> items = new List<(float, Tween)>();

		public Sequence Insert(float atPosition, Tween tween)
		{
			DOTween.running.Remove(tween);
			items.Add((atPosition, tween));
			duration = Math.Max(duration, atPosition + tween.duration);
			return this;
		}

		public Sequence AppendCallback(Action callback) => Insert(duration, new Tween { apply = _ => { } }.OnComplete(callback));

		internal override void Goto(float time)
		{
			foreach (var (at, tween) in items.Where(i => !i.tween.done && time >= i.at)) tween.Step(time - at - tween.elapsed);
		}
	}

	public static class DOTween
	{
		internal static List<Tween> running = new List<Tween>();

		public static Sequence Sequence() => Play(new Sequence());

		internal static T Play<T>(T tween) where T : Tween
		{
			running.Add(tween);
			return tween;
		}

		internal static void Step(float deltaTime)
		{
			foreach (var tween in running.ToList().Where(t => !t.done)) tween.Step(deltaTime);
			running.RemoveAll(t => t.done);
		}
	}

	public static class ShortcutExtensions
	{
		static Tween To(Component target, float duration, Action<float> apply) => DOTween.Play(new Tween { target = target, duration = duration, apply = apply });

		public static Tween DOFade(this Graphic target, float endValue, float duration)
		{
			float start = target.color.a;
			return To(target, duration, t => target.color = new Color(target.color.r, target.color.g, target.color.b, start + (endValue - start) * t));
		}

		public static Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
		{
			var start = target.anchoredPosition;
			return To(target, duration, t => target.anchoredPosition = start + t * (endValue - start));
		}

		public static Tween DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration)
		{
			float moved = 0;
			return To(target, duration, t =>
			{
				target.localPosition = target.localPosition + byValue * (t - moved);
				moved = t;
			});
		}

		// Stops the target's tweens where they are, without completing them.
		public static void DOKill(this Component target) => DOTween.running.Where(t => ReferenceEquals(t.target, target)).ToList().ForEach(t => t.done = true);
	}
}
