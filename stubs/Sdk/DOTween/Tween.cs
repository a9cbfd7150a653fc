// Stand-in for the tween core of DOTween (DG.Tweening: Tween, Tweener, Sequence, Ease): a tween moves
// its target's value from the value it finds when it starts to its end value over its duration,
// shaped by its ease; a sequence places tweens, intervals and callbacks on one timeline. They are
// stepped by the engine stand-in's clock (see TweenManager) and call the callbacks their callers set.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T pNewValue);

	public enum Ease
	{
		Unset,
		Linear,
		InSine,
		OutSine,
		InOutSine,
		InQuad,
		OutQuad,
		InOutQuad,
		InCubic,
		OutCubic,
		InOutCubic,
		InQuint,
		OutQuint,
		InOutQuint,
		InCirc,
		OutCirc,
		InOutCirc
	}

	public enum LoopType
	{
		Restart,
		Yoyo
	}

	public abstract class Tween
	{
		internal float delay;
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease ease;
		internal object id;
		internal bool autoKill = true;
		internal bool isIndependentUpdate;
		internal TweenCallback onStart, onUpdate, onComplete, onKill;
		internal Sequence sequenceParent;

		internal bool active = true;
		internal bool isPlaying = true;
		internal bool isComplete;
		internal bool startupDone;
		internal bool started;
		/// <summary>Time since the tween began, its delay included.</summary>
		internal float elapsed;

		/// <summary>The tween's length after its delay, all loops included (infinite loops count once).</summary>
		internal float FullDuration { get { return duration * Math.Max(1, loops); } }

		/// <summary>Captures the start values, once.</summary>
		internal abstract void Startup();

		/// <summary>Puts the target at the given point of one loop (0..duration).</summary>
		internal abstract void Apply(float loopPosition, bool forward);

		/// <summary>Puts the target back at its start, as before the tween ran.</summary>
		internal abstract void Rewind();

		/// <summary>Moves the tween to a time since its beginning (delay included) and fires the callbacks it passes.</summary>
		internal void Goto(float time)
		{
			if (!active)
			{
				return;
			}
			elapsed = time;
			if (time < delay)
			{
				return;
			}
			if (!startupDone)
			{
				startupDone = true;
				Startup();
			}
			if (!started)
			{
				started = true;
				onStart?.Invoke();
			}
			float position = time - delay;
			bool infinite = loops < 0;
			if (!infinite && position >= FullDuration)
			{
				Apply(duration, loopType != LoopType.Yoyo || loops % 2 == 1);
				onUpdate?.Invoke();
				Finish();
				return;
			}
			int loop = duration > 0 ? (int)(position / duration) : 0;
			float inLoop = duration > 0 ? position - loop * duration : 0;
			bool forward = loopType != LoopType.Yoyo || loop % 2 == 0;
			Apply(forward ? inLoop : duration - inLoop, forward);
			onUpdate?.Invoke();
		}

		private void Finish()
		{
			if (isComplete)
			{
				return;
			}
			isComplete = true;
			isPlaying = false;
			onComplete?.Invoke();
			if (autoKill && sequenceParent == null)
			{
				Kill();
			}
		}

		internal void Kill()
		{
			if (!active)
			{
				return;
			}
			active = false;
			isPlaying = false;
			TweenManager.Remove(this);
			(this as Sequence)?.KillNested();
			onKill?.Invoke();
		}

		internal void Restart(bool includeDelay)
		{
			if (!active)
			{
				return;
			}
			if (startupDone)
			{
				Rewind();
			}
			isComplete = false;
			started = false;
			elapsed = includeDelay ? 0 : delay;
			isPlaying = true;
		}

		internal void CompleteNow()
		{
			if (active && !isComplete)
			{
				if (loops < 0)
				{
					loops = 1;
				}
				Goto(delay + FullDuration);
			}
		}

		/// <summary>The eased share (0..1) of one loop reached at this position.</summary>
		internal float Eased(float loopPosition)
		{
			float t = duration > 0 ? Math.Min(1f, Math.Max(0f, loopPosition / duration)) : 1f;
			return EaseCurve.Evaluate(ease, t);
		}
	}

	public class Tweener : Tween
	{
		private readonly Action startup;
		private readonly Action<float> apply;
		private readonly Action from;

		internal Tweener(float duration, Action startup, Action<float> apply, Action from)
		{
			this.duration = Math.Max(0f, duration);
			this.startup = startup;
			this.apply = apply;
			this.from = from;
			ease = Ease.OutQuad;
			TweenManager.Add(this);
		}

		internal override void Startup()
		{
			startup();
		}

		internal override void Apply(float loopPosition, bool forward)
		{
			apply(Eased(loopPosition));
		}

		internal override void Rewind()
		{
			apply(0f);
		}

		/// <summary>Sets the target at once to the end value and swaps: the tween goes back to the value it had.</summary>
		internal void MakeFrom()
		{
			if (!startupDone && from != null)
			{
				from();
			}
		}

		/// <summary>A tween of any value that is read by a getter and written by a setter.</summary>
		internal static Tweener Create<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
		{
			T start = default(T);
			T end = endValue;
			return new Tweener(duration,
				() => start = getter(),
				p => setter(lerp(start, end, p)),
				() =>
				{
					T current = getter();
					setter(end);
					end = current;
				});
		}
	}

	public sealed class Sequence : Tween
	{
		private sealed class Entry
		{
			public float at;
			public Tween tween;
			public TweenCallback callback;
			public bool fired;
		}

		private readonly List<Entry> entries = new List<Entry>();
		internal float lastInsertTime;
		private float position;

		internal Sequence()
		{
			ease = Ease.Linear;
			TweenManager.Add(this);
		}

		internal void Insert(float at, Tween t)
		{
			if (t == null || !t.active || t.sequenceParent != null)
			{
				return;
			}
			TweenManager.Remove(t);
			t.sequenceParent = this;
			t.isPlaying = false;
			Add(new Entry { at = at, tween = t });
			lastInsertTime = at;
			duration = Math.Max(duration, at + t.delay + t.FullDuration);
		}

		internal void InsertCallback(float at, TweenCallback callback)
		{
			Add(new Entry { at = at, callback = callback });
			duration = Math.Max(duration, at);
		}

		/// <summary>Keeps the entries in time order, those at the same time in the order they came.</summary>
		private void Add(Entry entry)
		{
			int index = entries.Count;
			while (index > 0 && entries[index - 1].at > entry.at)
			{
				index--;
			}
			entries.Insert(index, entry);
		}

		internal void AddInterval(float interval)
		{
			lastInsertTime = duration;
			duration += interval;
		}

		internal void ShiftAll(float interval)
		{
			foreach (Entry entry in entries)
			{
				entry.at += interval;
			}
			lastInsertTime = 0;
			duration += interval;
		}

		internal override void Startup()
		{
		}

		internal override void Apply(float loopPosition, bool forward)
		{
			float time = Eased(loopPosition) * duration;
			if (time < position)
			{
				if (forward)
				{
					Run(duration);
				}
				Rewind();
			}
			Run(time);
		}

		private void Run(float time)
		{
			position = time;
			foreach (Entry entry in entries)
			{
				if (time < entry.at)
				{
					break;
				}
				if (entry.callback != null)
				{
					if (!entry.fired)
					{
						entry.fired = true;
						entry.callback();
					}
				}
				else if (entry.tween.active && !entry.tween.isComplete)
				{
					entry.tween.Goto(time - entry.at);
				}
			}
		}

		internal override void Rewind()
		{
			for (int i = entries.Count - 1; i >= 0; i--)
			{
				Entry entry = entries[i];
				entry.fired = false;
				if (entry.tween != null && entry.tween.startupDone)
				{
					entry.tween.Rewind();
					entry.tween.isComplete = false;
					entry.tween.started = false;
				}
			}
			position = 0;
		}

		internal void KillNested()
		{
			foreach (Entry entry in entries)
			{
				if (entry.tween != null)
				{
					entry.tween.sequenceParent = null;
					entry.tween.autoKill = true;
					entry.tween.Kill();
				}
			}
		}
	}

	internal static class EaseCurve
	{
		public static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
				case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
				case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
				case Ease.InQuad: return In(t, 2);
				case Ease.OutQuad: return Out(t, 2);
				case Ease.InOutQuad: return InOut(t, 2);
				case Ease.InCubic: return In(t, 3);
				case Ease.OutCubic: return Out(t, 3);
				case Ease.InOutCubic: return InOut(t, 3);
				case Ease.InQuint: return In(t, 5);
				case Ease.OutQuint: return Out(t, 5);
				case Ease.InOutQuint: return InOut(t, 5);
				case Ease.InCirc: return 1f - (float)Math.Sqrt(1 - t * t);
				case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
				case Ease.InOutCirc:
					return t < 0.5f
						? (1f - (float)Math.Sqrt(1 - 4 * t * t)) / 2f
						: ((float)Math.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1f) / 2f;
				default: return Out(t, 2);
			}
		}

		private static float In(float t, int power) { return (float)Math.Pow(t, power); }
		private static float Out(float t, int power) { return 1f - (float)Math.Pow(1 - t, power); }
		private static float InOut(float t, int power)
		{
			return t < 0.5f ? (float)Math.Pow(2 * t, power) / 2f : 1f - (float)Math.Pow(2 - 2 * t, power) / 2f;
		}
	}
}
