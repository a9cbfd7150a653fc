// Stand-in for DOTween's entry points (DG.Tweening.DOTween, its tween manager and the settings and
// control extensions on tweens): tweens play as they are made and are stepped each frame of the engine
// stand-in by Time.deltaTime (Time.unscaledDeltaTime after SetUpdate(true)).
using System;
using System.Collections;
using System.Collections.Generic;
using Sdk;
using UnityEngine;

namespace DG.Tweening
{
	internal static class TweenManager
	{
		private static readonly List<Tween> tweens = new List<Tween>();

		internal static void Add(Tween t)
		{
			MonoBehaviour ensureRunner = Frames.Behaviour;
			tweens.Add(t);
		}

		internal static void Remove(Tween t)
		{
			tweens.Remove(t);
		}

		internal static void Update(float deltaTime, float unscaledDeltaTime)
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (t.active && t.isPlaying && t.sequenceParent == null)
				{
					t.Goto(t.elapsed + (t.isIndependentUpdate ? unscaledDeltaTime : deltaTime));
				}
			}
		}

		internal static int Kill(object id, bool complete)
		{
			int killed = 0;
			foreach (Tween t in tweens.ToArray())
			{
				if (t.active && Equals(t.id, id))
				{
					if (complete)
					{
						t.CompleteNow();
					}
					t.Kill();
					killed++;
				}
			}
			return killed;
		}

		internal static void Clear()
		{
			tweens.Clear();
		}
	}

	public static class DOTween
	{
		public static Sequence Sequence()
		{
			return new Sequence();
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Tweener.Create(getter, setter, endValue, duration, Lerp.OfFloat);
		}

		public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
		{
			return Tweener.Create(getter, setter, endValue, duration, Lerp.OfVector2);
		}

		/// <summary>Kills every tween with this id; answers how many.</summary>
		public static int Kill(object targetOrId, bool complete = false)
		{
			// Only tweens whose id equals targetOrId are matched. Tweens keep no target here, so
			// passing a target kills nothing unless it was also set as the id. DOTween kills by id
			// or by target.
			return TweenManager.Kill(targetOrId, complete);
		}
	}

	internal static class Lerp
	{
		public static float OfFloat(float a, float b, float t) { return a + (b - a) * t; }
		public static Vector2 OfVector2(Vector2 a, Vector2 b, float t) { return new Vector2(OfFloat(a.x, b.x, t), OfFloat(a.y, b.y, t)); }
		public static Vector3 OfVector3(Vector3 a, Vector3 b, float t) { return new Vector3(OfFloat(a.x, b.x, t), OfFloat(a.y, b.y, t), OfFloat(a.z, b.z, t)); }
		public static Color OfColor(Color a, Color b, float t) { return new Color(OfFloat(a.r, b.r, t), OfFloat(a.g, b.g, t), OfFloat(a.b, b.b, t), OfFloat(a.a, b.a, t)); }
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T SetId<T>(this T t, object id) where T : Tween
		{
			t.id = id;
			return t;
		}

		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
		{
			t.autoKill = autoKillOnCompletion;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			return t.SetLoops(loops, LoopType.Restart);
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (!t.startupDone)
			{
				t.loops = loops == 0 ? 1 : loops;
				t.loopType = loopType;
			}
			return t;
		}

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onStart = action;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static Tweener From(this Tweener t)
		{
			t.MakeFrom();
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t)
		{
			s.Insert(s.duration, t);
			return s;
		}

		public static Sequence Join(this Sequence s, Tween t)
		{
			s.Insert(s.lastInsertTime, t);
			return s;
		}

		public static Sequence Insert(this Sequence s, float atPosition, Tween t)
		{
			s.Insert(atPosition, t);
			return s;
		}

		public static Sequence AppendInterval(this Sequence s, float interval)
		{
			s.AddInterval(interval);
			return s;
		}

		public static Sequence PrependInterval(this Sequence s, float interval)
		{
			s.ShiftAll(interval);
			return s;
		}

		public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
		{
			s.InsertCallback(atPosition, callback);
			return s;
		}
	}

	public static class TweenExtensions
	{
		public static T Play<T>(this T t) where T : Tween
		{
			if (t.active && !t.isComplete)
			{
				t.isPlaying = t.sequenceParent == null;
			}
			return t;
		}

		public static void Kill(this Tween t, bool complete = false)
		{
			if (complete)
			{
				t.CompleteNow();
			}
			t.Kill();
		}

		public static void Complete(this Tween t)
		{
			t.CompleteNow();
		}

		public static void Restart(this Tween t, bool includeDelay = true)
		{
			t.Restart(includeDelay);
		}

		public static bool IsPlaying(this Tween t)
		{
			return t.active && t.isPlaying;
		}

		public static bool IsComplete(this Tween t)
		{
			return t.isComplete;
		}

		public static float Duration(this Tween t, bool includeLoops = true)
		{
			// With infinite loops this counts one loop, while DOTween answers infinity.
			return includeLoops ? t.FullDuration : t.duration;
		}

		/// <summary>A yield instruction that ends when the tween completes or is killed.</summary>
		public static YieldInstruction WaitForCompletion(this Tween t)
		{
			return Frames.Behaviour.StartCoroutine(WaitFor(t));
		}

		private static IEnumerator WaitFor(Tween t)
		{
			while (t.active && !t.isComplete)
			{
				yield return null;
			}
		}
	}
}
