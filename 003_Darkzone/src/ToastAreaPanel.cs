using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Core;
using MeltaTro.UI;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using System;
using LitJson;
using MeltaTro.Data;
using DG.Tweening;
using System.Collections;

/// <summary>
/// Shows toasts one at a time. A toast that arrives while another is showing is queued. Action
/// responses go to the front of the queue, other toasts to the back.
/// </summary>
public class ToastAreaPanel : MonoBehaviour {

	public float displayTimeSeconds;
	/// <summary>
	/// Once at least this many toasts are queued, later toasts only stay for the short time and
	/// skip the slide and fade.
	/// </summary>
	public int shortDisplayThreshold;
	public float shortDisplayTimeSeconds;

	[Header("Tween Settings")]
	public float slideInTimeFraction;
	public float fadeInTimeFraction;
	public float fadeOutTimeFraction;
	public Ease beginEase;
	public Ease endEase;

	private ToastPanel activeToast;
	private ToastPanel previousToast;

	private List<ToastPanel> queue;
	private Coroutine mainCoroutine;

	// Used for sliding in/out.
	private AnchoredPositionState positionInState = new AnchoredPositionState();
	// Used for fading in/out.
	private FadeState fadeState = new FadeState();
	private delegate Tweener CreateTween();
	private Tweener fadeInTweener;
	private Tweener fadeOutTweener;

	public enum PanelState {

		Displaying,
		Queued,
		Inactive

	}

	#region ---STATIC FUNCTIONS---

	/// <summary>
	/// A null toast is ignored. Without a toast area the toast is dropped and an error is logged.
	/// </summary>
	public static void BeginDisplay( ToastPanel toast ) {
		if (toast == null) {
			return;
		}

		ToastAreaPanel panel = GetPanel();
		if(panel != null) {
			panel.Init (toast);
		} else {
			LogUtils.LogError ("Could not find ToastAreaPanel!");
		}
	}

	private static ToastAreaPanel GetPanel() {
		UIController controller = UIController.GetUIController();
		if ( controller == null ) {
			return null;
		}
		return controller.mainHudPanel.toastAreaPanel;
	}

	/// <summary>
	/// Reports whether the toast is on screen, waiting, or neither. Without a UI controller it is
	/// always Inactive.
	/// </summary>
	public static PanelState CheckState( ToastPanel toast ) {

		UIController controller = UIController.GetUIController();
		if ( controller == null ) {
			return PanelState.Inactive;
		}

		ToastAreaPanel panel = controller.mainHudPanel.toastAreaPanel;
		if ( panel.activeToast == toast ) {
			return PanelState.Displaying;
		} else if ( panel.queue != null && panel.queue.Contains( toast ) ) {
			return PanelState.Queued;
		}

		return PanelState.Inactive;
	}
		
	public static bool Remove( ToastPanel toast ) {
		
		if (toast == null) {
			return false;
		}
		
		ToastAreaPanel panel = GetPanel();
		if(panel == null) {
			return false;
		}
		
		if(panel.queue == null) {
			return false;
		}
		
		return panel.queue.Remove (toast);
	}

	/// <summary>
	/// Removes every queued copy of the toast. It walks backwards so RemoveAt does not skip
	/// entries. The toast on screen is not affected.
	/// </summary>
	public static bool RemoveAll( ToastPanel toast ) {

		if (toast == null) {
			return false;
		}

		ToastAreaPanel panel = GetPanel();
		if(panel == null) {
			return false;
		}

		List<ToastPanel> queue = panel.queue;
		if(queue == null) {
			return false;
		}

		bool somethingRemoved = false;
		for (int i = queue.Count - 1; i >= 0; i--) {

			ToastPanel t = queue [i];
			if (t.Equals (toast)) {
				panel.queue.RemoveAt (i);
				somethingRemoved = true;
			}
		}
		
		return somethingRemoved;
	}

	public int QueueCount {
		get {
			if (queue == null) {
				return 0;
			}
			return queue.Count;
		}
	}

	#endregion ---STATIC FUNCTIONS---

	private void Init( ToastPanel toast ) {

		// A running coroutine marks the area as busy, so only an idle area starts the toast
		// straight away.
		if (!IsDisplaying ()) {
			StartNext (toast, true);
		} else {
			if (queue == null) {
				queue = new List<ToastPanel> ();
			}

			if (toast.IsActionResponse) {
				// Action responses jump the queue. Several of them run newest first.
				queue.Insert (0, toast);
			} else {
				queue.Add (toast);
			}
		}
	}

	private bool IsDisplaying() {
		if (mainCoroutine != null) {
			return true;
		} else {
			return false;
		}
	}

	// Kill the tween if it's running, then restart it.
	private void InitTween(ref Tweener tweener, CreateTween createFunc) {
		// The tween is created once and kept without auto-kill, so later fades only restart it
		// instead of allocating a new one.
		if (tweener == null) {
			tweener = createFunc();
			tweener.SetAutoKill(false);
		} else {
			tweener.Restart (false);
		}
	}

	private void StartNext( ToastPanel panel, bool isFirst ) {
		activeToast = panel;
		mainCoroutine = StartCoroutine (MainRoutine(isFirst));
	}

	private IEnumerator MainRoutine( bool isFirst ) {
		// Waiting one frame lets the toast's layout settle before it is reparented and positioned.
		yield return UnityUtils.WaitEndOfFrame;

		// A toast that stays on screen for a queued entry is not hidden. Only a different previous
		// toast is deactivated.
		if (!isFirst && !previousToast.IsDestroyed() && !ReferenceEquals (previousToast, activeToast)) {
			DeactivateToast (previousToast);
			previousToast = null;
		}

		// Make sure the active toast will appear in the correct position.
		RectTransform toastTransform = activeToast.RectTransform;
		toastTransform.SetParent (this.transform);
		toastTransform.anchoredPosition = Vector2.zero;
		toastTransform.localScale = Vector3.one;
		toastTransform.localPosition = new Vector3 (toastTransform.localPosition.x, toastTransform.localPosition.y, 0); // Z should always be 0, if it's not then depth issues can happen.
		
		// Content is set before activation, so the first visible frame already shows the new
		// entry.
		activeToast.ToastStart ();

		// Note that deactivated toasts will have their alpha values reset when Deactivated
		if( !activeToast.gameObject.activeInHierarchy ) {
			activeToast.gameObject.SetActive (true);
		}

		// the rest of this method is the same regardless, so just take the simplest route
		positionInState.targetTransform = toastTransform;
		fadeState.targetCanvasGroup = activeToast.CanvasGroup;

		// if it's the first in the queue then play the full animation, otherwise play the short one
		if( isFirst || QueueCount < shortDisplayThreshold ) {
			yield return FullMode(isFirst);
		} else {
			yield return new WaitForSeconds (shortDisplayTimeSeconds);
		}

		// Reset the coroutine and end display.
		mainCoroutine = null;
		EndDisplay ();
	}

	private IEnumerator FullMode( bool isFirst ) {

		positionInState.displayTime = displayTimeSeconds;
		
		if (isFirst) {
			CreateMoveInTween ();
			// Must happen on tween 
			fadeState.displayTime = displayTimeSeconds;
			// The fade uses fractions of the display time. For example, 4 s with a fraction of
			// 0.25 fades in over 1 s.
			fadeInTweener = AlphaFade (fadeInTweener, 0.0f, 1.0f, fadeInTimeFraction * displayTimeSeconds, beginEase);
		}

		// It waits for the display time minus the fade-out share. For example, 4 s and 0.25 waits
		// 3 s.
		yield return new WaitForSeconds (displayTimeSeconds - fadeOutTimeFraction * displayTimeSeconds);

		// Wait til far into final display period to do the fadeout, in case the event is promoted in priority and time is such.
		if (QueueCount == 0) {
			yield return FadeOut ();
		}
	}

	private Tweener CreateMoveInTween() {
		float moveSeconds = slideInTimeFraction * positionInState.displayTime;
		Tweener moveInTweener = DOTween.To(positionInState.Get, positionInState.Set, CalculateMoveInTweenTarget(), moveSeconds);
		moveInTweener.SetEase( beginEase );
		// From() turns the target into the start point, so the toast slides from below the area to
		// its resting spot.
		moveInTweener.From ();
		
		return moveInTweener;
	}
	
	private Vector2 CalculateMoveInTweenTarget() {
		
		RectTransform rectTransform = GetComponent<RectTransform> ();
		Rect rect = rectTransform.rect;
		// Tweening Vector2's backwards doesn't really work.
		Vector2 target = positionInState.targetTransform.anchoredPosition;
		// One full area height below the resting position, so the toast starts out of view.
		target.y = -rect.height;
		
		return target;
	}

	private IEnumerator FadeOut() {
		fadeOutTweener = AlphaFade (fadeOutTweener, 1.0f, 0.0f, fadeOutTimeFraction * fadeState.displayTime, endEase);
		yield return fadeOutTweener.WaitForCompletion ();
	}
	
	private Tweener AlphaFade( Tweener fadeTweener, float from, float to, float time, Ease ease ) {

		// Set value to initial state;
		fadeState.targetCanvasGroup.alpha = from;

		InitTween (ref fadeTweener, () => {
			Tweener tween = DOTween.To (fadeState.Get, fadeState.Set, to, time);
			tween.SetEase (ease);
			return tween;
		});

		return fadeTweener;
	}

	private void EndDisplay() {

		// Reset position for next display
		RectTransform toastTransform = activeToast.RectTransform;		
		toastTransform.anchoredPosition = Vector2.zero;

		activeToast.ToastEnd ();
		
		// Begin next toast if one exists.
		if (queue != null && queue.Count > 0) {
			ToastPanel next = queue [0];

			if (!previousToast.IsDestroyed() && !ReferenceEquals (previousToast, next)) {
				// We already have a queue list, tween deactivation of the toast will occur if another is queued while it is displaying
				DeactivateToast( previousToast );
			}

			// Save currentActive as the previous, null will be passed when the next tween starts if no one else is made active.
			previousToast = activeToast;

			queue.RemoveAt (0);
			StartNext (next, false);
		} else {
			// With an empty queue the last toast is hidden straight away.
			DeactivateToast( activeToast );
		}
	}

	private void DeactivateToast( ToastPanel toastPanel ) {
		toastPanel.gameObject.SetActive (false);
		// Alpha is restored so a faded-out toast can be shown again at full opacity.
		toastPanel.CanvasGroup.alpha = 1f;
	}

	#region ---G/S HELPER CLASSES---

	// Used for sliding in/out
	internal class AnchoredPositionState {
		public RectTransform targetTransform;
		public float displayTime;
		public Vector2 Get() {
			return targetTransform.anchoredPosition;
		}
		public void Set( Vector2 update ) {
			targetTransform.anchoredPosition = update;
		}
	}

	// Used for fading in/out
	internal class FadeState {
		public CanvasGroup targetCanvasGroup;
		public float displayTime;
		public float Get() {
			return targetCanvasGroup.alpha;
		}
		public void Set( float update ) {
			targetCanvasGroup.alpha = update;
		}
	}

	#endregion
}
