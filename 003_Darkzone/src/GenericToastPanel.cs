/*
 * General-purpose toast with a title, a message and one of several colour styles. The static
 * ShowToast overloads all funnel into the four-argument one. That overload instantiates the prefab
 * held by the main HUD panel, fills it through SetMessage and passes it to
 * ToastAreaPanel.BeginDisplay. SetMessage sets the text before calling Resize, because the height
 * is computed from the message's preferred height. Disabling the panel destroys its GameObject, so
 * each instance is shown only once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(CanvasGroup))]
public class GenericToastPanel : ToastPanel {
	public Image windowBackground;
	public Text titleText;
	public Text messageText;
	public CanvasGroup canvasGroup;
	public RectTransform rectTransform;
	public int minWindowHeight = 180;
	public int minMessageHeight = 60;

	[Space]
	public Sprite toastBackgroundNeutral;
	public Sprite toastBackgroundError;
	public Sprite toastBackgroundGold;

	[Space]
	public Color toastTitleColorNeutral;
	public Color toastTitleColorSuccess;
	public Color toastTitleColorAlert;
	public Color toastTitleColorError;
	public Color toastTitleColorGold;

	private bool isActionResponse;
	private ToastStyle currentStyle;

	/// <summary>
	/// Unity calls Reset when the component is added or reset in the editor. It wires the
	/// references and takes the panel's current height as the minimum window height.
	/// </summary>
	public void Reset() {
		windowBackground = GetComponent<Image>();
		canvasGroup = GetComponent<CanvasGroup>();
		rectTransform = GetComponent<RectTransform>();
		
		minWindowHeight = (int)rectTransform.rect.height;
	}

	public void Awake() {
		// Because the panel starts at Success, a first SetStyle(Success) without force returns
		// early and keeps the prefab's own sprite and title colour.
		currentStyle = ToastStyle.Success;
	}

	public void OnDisable() {
		if ( gameObject != null ) {
			Destroy( gameObject );
		}
	}

	public void SetMessage(string title, string message, ToastStyle style, bool isActionResponse = false) {
		titleText.text = title;
		messageText.text = message;
		this.isActionResponse = isActionResponse;

		SetStyle(style);
		Resize();
	}

	/// <summary>
	/// Does nothing when the style is unchanged, unless force is set. Neutral, Success and Alert
	/// share the neutral background and differ only in title colour.
	/// </summary>
	public void SetStyle(ToastStyle style, bool force = false) {
		if ( !force && style == currentStyle ) {
			return;
		}

		switch ( style ) {
			case ToastStyle.Neutral:
				windowBackground.sprite = toastBackgroundNeutral;
				titleText.color = toastTitleColorNeutral;
				break;
			case ToastStyle.Success:
				windowBackground.sprite = toastBackgroundNeutral;
				titleText.color = toastTitleColorSuccess;
				break;
			case ToastStyle.Alert:
				windowBackground.sprite = toastBackgroundNeutral;
				titleText.color = toastTitleColorAlert;
				break;
			case ToastStyle.Error:
				windowBackground.sprite = toastBackgroundError;
				titleText.color = toastTitleColorError;
				break;
			case ToastStyle.Gold:
				windowBackground.sprite = toastBackgroundGold;
				titleText.color = toastTitleColorGold;
				break;
		}

		currentStyle = style;
	}

	/// <summary>
	/// Grows the window by however much the message's preferred height exceeds minMessageHeight.
	/// With the defaults 180 and 60, a message wanting 100 gives 120 + 100 = 220. A message wanting
	/// 40 is raised to 60, which gives the minimum of 180.
	/// </summary>
	private void Resize() {
		float preferredMessageHeight = Math.Max( messageText.preferredHeight, minMessageHeight );
		float preferredWindowHeight = ( minWindowHeight - minMessageHeight ) + preferredMessageHeight;
		rectTransform.sizeDelta = new Vector2(rectTransform.rect.width, Math.Max( preferredWindowHeight, minWindowHeight ) );
	}

	public static GenericToastPanel ShowToast(string title, string message) {
		return ShowToast( title, message, ToastStyle.Neutral, false );
	}

	public static GenericToastPanel ShowToast(string title, string message, ToastStyle style) {
		return ShowToast( title, message, style, false );
	}

	public static GenericToastPanel ShowToast(string title, string message, ToastStyle style, bool isActionResponse) {
		UIController uiController = UIController.GetUIController();
		// Returns null without showing anything when the UI controller, HUD panel or prefab is
		// missing, so callers must allow for a null result.
		if (uiController == null)
		{
			return null;
		}
		if (uiController.mainHudPanel == null || uiController.mainHudPanel.genericToastPrefab == null)
		{
			LogUtils.LogWarning("Unable to show toast as a component is null.");
			return null;
		} 
		
		GenericToastPanel toast = GameObject.Instantiate(uiController.mainHudPanel.genericToastPrefab);
		toast.SetMessage( title, message, style, isActionResponse);
		
		ToastAreaPanel.BeginDisplay(toast);
		return toast;
	}

	#region ToastPanel overrides
	public override CanvasGroup CanvasGroup {
		get {
			return canvasGroup;
		}
	}
	
	public override bool IsActionResponse {
		get {
			return isActionResponse;
		}
	}
	
	public override RectTransform RectTransform {
		get {
			return rectTransform;
		}
	}
	
	public override void ToastStart() {
	}
	#endregion
}
