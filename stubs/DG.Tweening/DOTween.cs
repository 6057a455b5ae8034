// Replacement for DOTween (DG.Tweening), written from the calls in src/ and not from DOTween's
// source: each DO... call starts at once (after its delay), takes its start value when it starts,
// and is advanced by the engine stand-in every frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum Ease { Linear, InCubic, OutCubic, InOutCubic, InOutQuad, OutQuad, InOutSine, InBack, OutBack, OutBounce }
	public enum LoopType { Restart, Yoyo }
	public delegate void TweenCallback();

	public class Tween
	{
		readonly UnityEngine.Object target;
		readonly bool hasTarget;
		readonly float duration;
		readonly Func<bool, Action<float>> begin;
		Action<float> apply;
		Func<float, float> ease = t => DOTween.Evaluate(Ease.OutQuad, t);
		float delay, elapsed;
		bool relative, started;
		int loops = 1;
		LoopType loopType;
		TweenCallback onComplete;
		internal bool complete, killed;

		internal Tween(UnityEngine.Object target, float duration, Func<bool, Action<float>> begin)
		{
			this.target = target;
			hasTarget = target is not null;
			this.duration = duration;
			this.begin = begin;
		}

		public Tween SetEase(Ease ease) { this.ease = t => DOTween.Evaluate(ease, t); return this; }
		public Tween SetEase(AnimationCurve curve) { ease = curve.Evaluate; return this; }
		public Tween SetDelay(float delay) { this.delay = delay; return this; }
		public Tween SetRelative(bool isRelative = true) { relative = isRelative; return this; }
		public Tween SetLoops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
		/// <summary>
		/// Ignores its argument: every finished tween here is dropped from the active list, while
		/// in DOTween SetAutoKill(false) keeps a completed tween so it can be replayed.
		/// </summary>
		public Tween SetAutoKill(bool autoKill) => this;
		public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }
		public Tween Play() => this;
		public bool IsPlaying() => !killed && !complete;
		public YieldInstruction WaitForCompletion() => new Completion(this);

		public void Kill(bool complete = false)
		{
			if(complete && IsPlaying()) Advance(float.MaxValue);
			killed = true;
		}

		/// <summary>Moves the tween on by dt and returns the time left over once it has ended.</summary>
		internal virtual float Advance(float dt)
		{
			if(!IsPlaying()) return dt;
			if(hasTarget && !target) { killed = true; return dt; }
			elapsed = Math.Min(elapsed + dt, float.MaxValue / 2);
			if(elapsed < delay) return 0;
			if(!started)
			{
				started = true;
				apply = begin(relative);
			}
			float t = elapsed - delay, total = duration * loops;
			bool done = t >= total;
			if(done) t = total;
			int loop = duration > 0 ? Math.Min((int)(t / duration), loops - 1) : loops - 1;
			float p = duration > 0 ? (t - loop * duration) / duration : 1;
			if(loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
			apply(ease(p));
			if(!done) return 0;
			complete = true;
			onComplete?.Invoke();
			return elapsed - delay - total;
		}

		class Completion : YieldInstruction
		{
			readonly Tween tween;
			public Completion(Tween tween) { this.tween = tween; }
			internal override bool keepWaiting => tween.IsPlaying();
		}
	}

	/// <summary>Appended tweens play one after another.</summary>
	public class Sequence : Tween
	{
		readonly List<Tween> parts = new List<Tween>();
		internal Sequence() : base(null, 0, null) { }

		public Sequence Append(Tween tween)
		{
			DOTween.active.Remove(tween);
			parts.Add(tween);
			return this;
		}

		/// <summary>
		/// Unlike a DOTween Sequence, this one ignores any delay, loops or OnComplete set on it and
		/// only steps its appended tweens in turn.
		/// </summary>
		internal override float Advance(float dt)
		{
			if(!IsPlaying()) return dt;
			foreach(Tween part in parts)
			{
				dt = part.Advance(dt);
				if(part.IsPlaying()) return 0;
			}
			complete = true;
			return dt;
		}
	}

	public static class DOTween
	{
		internal static List<Tween> active = new List<Tween>();

		public static Sequence Sequence() => Add(new Sequence());

		internal static T Add<T>(T tween) where T : Tween
		{
			active.Add(tween);
			return tween;
		}

		internal static void Update(float dt)
		{
			foreach(Tween t in active.ToList()) t.Advance(dt);
			active.RemoveAll(t => !t.IsPlaying());
		}

		internal static void Clear() => active.Clear();

		internal static float Evaluate(Ease ease, float t)
		{
			const float s = 1.70158f;
			switch(ease)
			{
				case Ease.Linear: return t;
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
				case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 3) / 2;
				case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - (-2 * t + 2) * (-2 * t + 2) / 2;
				case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
				case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1) / 2;
				case Ease.InBack: return (s + 1) * t * t * t - s * t * t;
				case Ease.OutBack: return 1 + (s + 1) * (float)Math.Pow(t - 1, 3) + s * (t - 1) * (t - 1);
				default: // OutBounce
					const float n = 7.5625f, d = 2.75f;
					if(t < 1 / d) return n * t * t;
					if(t < 2 / d) return n * (t -= 1.5f / d) * t + 0.75f;
					if(t < 2.5f / d) return n * (t -= 2.25f / d) * t + 0.9375f;
					return n * (t -= 2.625f / d) * t + 0.984375f;
			}
		}
	}

	public static class ShortcutExtensions
	{
		static Tween Vector(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 value, float duration) =>
			DOTween.Add(new Tween(target, duration, relative =>
			{
				Vector3 a = get(), b = relative ? a + value : value;
				return p => set(Vector3.LerpUnclamped(a, b, p));
			}));

		static Tween Float(UnityEngine.Object target, Func<float> get, Action<float> set, float value, float duration) =>
			DOTween.Add(new Tween(target, duration, relative =>
			{
				float a = get(), b = relative ? a + value : value;
				return p => set(a + (b - a) * p);
			}));

		/// <summary>
		/// snapping is ignored by every shortcut here; in DOTween, true snaps the values to
		/// integers.
		/// </summary>
		public static Tween DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
			Vector(t, () => t.position, v => t.position = v, endValue, duration);

		public static Tween DOMoveX(this Transform t, float endValue, float duration, bool snapping = false) =>
			Float(t, () => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z), endValue, duration);

		public static Tween DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
			Vector(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);

		public static Tween DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false) =>
			Float(t, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), endValue, duration);

		public static Tween DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
			Float(t, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), endValue, duration);

		public static Tween DOScaleY(this Transform t, float endValue, float duration) =>
			Float(t, () => t.localScale.y, y => t.localScale = new Vector3(t.localScale.x, y, t.localScale.z), endValue, duration);

		/// <summary>Turns the short way round to the given angles.</summary>
		public static Tween DOLocalRotate(this Transform t, Vector3 endValue, float duration) =>
			DOTween.Add(new Tween(t, duration, relative =>
			{
				Vector3 a = t.localRotation.eulerAngles;
				Vector3 b = relative ? a + endValue : a + new Vector3(Mathf.DeltaAngle(a.x, endValue.x), Mathf.DeltaAngle(a.y, endValue.y), Mathf.DeltaAngle(a.z, endValue.z));
				return p => t.localRotation = Quaternion.Euler(Vector3.LerpUnclamped(a, b, p));
			}));

		/// <summary>Moves randomly in x and y within strength, dying down, and ends where it began.</summary>
		public static Tween DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false) =>
			DOTween.Add(new Tween(t, duration, relative =>
			{
				Vector3 a = t.position;
				// vibrato and randomness are ignored here, and a fresh random offset is picked
				// every frame; in DOTween, vibrato sets how much the shake vibrates.
				return p => t.position = p >= 1 ? a : a + (Vector3)(Vector2)UnityEngine.Random.insideUnitSphere * strength * (1 - p);
			}));

		public static Tween DOFade(this SpriteRenderer s, float endValue, float duration) =>
			Float(s, () => s.color.a, a => s.color = new Color(s.color.r, s.color.g, s.color.b, a), endValue, duration);

		public static Tween DOFade(this Graphic g, float endValue, float duration) =>
			Float(g, () => g.color.a, a => g.color = new Color(g.color.r, g.color.g, g.color.b, a), endValue, duration);

		public static Tween DOFade(this AudioSource s, float endValue, float duration) =>
			Float(s, () => s.volume, v => s.volume = v, endValue, duration);
	}
}
