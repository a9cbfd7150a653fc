// Stand-in for DOTween's shortcut extensions (the DO... methods on engine and UI objects): each makes a
// tween of one property of its target.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	/// <summary>
	/// None of these tweens records its target, so DOTween.Kill finds them only through an id set
	/// with SetId. DOTween sets each shortcut tween's target to the object it was called on.
	/// </summary>
	public static class ShortcutExtensions
	{
		private static readonly System.Random shakeRandom = new System.Random();

		private static float Snap(float value, bool snapping) { return snapping ? (float)Math.Round(value) : value; }
		private static Vector2 Snap(Vector2 v, bool snapping) { return snapping ? new Vector2(Snap(v.x, true), Snap(v.y, true)) : v; }
		private static Vector3 Snap(Vector3 v, bool snapping) { return snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v; }

		// ---- Transform ----

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Tweener.Create(() => target.localScale, v => target.localScale = v, endValue, duration, Lerp.OfVector3);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return Tweener.Create(() => target.localScale.x, x => { Vector3 s = target.localScale; s.x = x; target.localScale = s; }, endValue, duration, Lerp.OfFloat);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return Tweener.Create(() => target.localScale.y, y => { Vector3 s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration, Lerp.OfFloat);
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Tweener.Create(() => target.position, v => target.position = Snap(v, snapping), endValue, duration, Lerp.OfVector3);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Tweener.Create(() => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration, Lerp.OfVector3);
		}

		/// <summary>The scale swings towards scale + punch and back, fading out, and ends where it began.</summary>
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
		{
			Vector3 start = Vector3.zero;
			int swings = Math.Max(1, vibrato);
			return new Tweener(duration, () => start = target.localScale, p =>
			{
				float strength = (float)Math.Sin(p * Math.PI * swings) * (1 - p * Math.Min(1f, Math.Max(0f, elasticity)));
				target.localScale = p >= 1 ? start : Lerp.OfVector3(start, new Vector3(start.x + punch.x, start.y + punch.y, start.z + punch.z), strength);
			}, null);
		}

		// ---- RectTransform ----

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return Tweener.Create(() => target.anchoredPosition, v => target.anchoredPosition = Snap(v, snapping), endValue, duration, Lerp.OfVector2);
		}

		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return Tweener.Create(() => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, Snap(y, snapping)), endValue, duration, Lerp.OfFloat);
		}

		/// <summary>The position jumps around where it began by up to strength (less as it goes when fadeOut), and ends there.</summary>
		public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength = 100, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
		{
			Vector2 start = Vector2.zero;
			// This stub ignores vibrato and randomness, so every step jumps in a fresh random
			// direction. DOTween uses them for the number of shakes and how far each direction may
			// stray.
			return new Tweener(duration, () => start = target.anchoredPosition, p =>
			{
				if (p >= 1)
				{
					target.anchoredPosition = start;
					return;
				}
				double angle = shakeRandom.NextDouble() * Math.PI * 2;
				float reach = strength * (fadeOut ? 1 - p : 1);
				target.anchoredPosition = Snap(new Vector2(start.x + (float)Math.Cos(angle) * reach, start.y + (float)Math.Sin(angle) * reach), snapping);
			}, null);
		}

		// ---- UI and sprites ----

		public static Tweener DOColor(this Graphic target, Color endValue, float duration)
		{
			return Tweener.Create(() => target.color, c => target.color = c, endValue, duration, Lerp.OfColor);
		}

		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return Tweener.Create(() => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, Lerp.OfFloat);
		}

		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return Tweener.Create(() => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, Lerp.OfFloat);
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return Tweener.Create(() => target.alpha, a => target.alpha = a, endValue, duration, Lerp.OfFloat);
		}

		public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
		{
			return Tweener.Create(() => target.value, v => target.value = Snap(v, snapping), endValue, duration, Lerp.OfFloat);
		}

		/// <summary>The new text is written over the old one from the start, a share of its characters at a time.</summary>
		public static Tweener DOText(this Text target, string endValue, float duration)
		{
			string start = string.Empty;
			string end = endValue ?? string.Empty;
			return new Tweener(duration, () => start = target.text ?? string.Empty, p =>
			{
				int shown = (int)Math.Round(end.Length * Math.Min(1f, p));
				target.text = end.Substring(0, shown) + (start.Length > shown && p < 1 ? start.Substring(shown) : string.Empty);
			}, null);
		}

		// ---- Audio ----

		public static Tweener DOFade(this AudioSource target, float endValue, float duration)
		{
			return Tweener.Create(() => target.volume, v => target.volume = v, Math.Max(0f, Math.Min(1f, endValue)), duration, Lerp.OfFloat);
		}

		// ---- Material ----

		public static Tweener DOColor(this Material target, Color endValue, float duration)
		{
			return Tweener.Create(() => target.color, c => target.color = c, endValue, duration, Lerp.OfColor);
		}

		public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
		{
			return Tweener.Create(() => target.GetColor(property), c => target.SetColor(property, c), endValue, duration, Lerp.OfColor);
		}

		public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
		{
			return Tweener.Create(() => target.GetFloat(property), v => target.SetFloat(property, v), endValue, duration, Lerp.OfFloat);
		}

		public static Tweener DOTiling(this Material target, Vector2 endValue, float duration)
		{
			return Tweener.Create(() => target.mainTextureScale, v => target.mainTextureScale = v, endValue, duration, Lerp.OfVector2);
		}

		public static Tweener DOOffset(this Material target, Vector2 endValue, float duration)
		{
			return Tweener.Create(() => target.mainTextureOffset, v => target.mainTextureOffset = v, endValue, duration, Lerp.OfVector2);
		}
	}
}
