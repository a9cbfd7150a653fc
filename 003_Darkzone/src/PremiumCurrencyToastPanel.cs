/*
 * Toast reporting premium currency earned. Init formats the translated details text with the
 * amount, so ToastStart has nothing left to do. IsActionResponse is false, so ToastAreaPanel
 * appends this toast to the end of its queue.
 */
using MeltaTro.Data;
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;

using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class PremiumCurrencyToastPanel : ToastPanel {
	
	public Text titleText;
	public Text detailsText;
	
	[Translate("Earned {0} ")]
	public const string premiumCurrencyDetails = "premium_currency_toast_details";
	
	public override CanvasGroup CanvasGroup {
		get {
			return GetComponent<CanvasGroup> ();
		}
	}
	
	public override RectTransform RectTransform {
		get {
			return GetComponent<RectTransform> ();
		}
	}
	
	public override bool IsActionResponse {
		get {
			return false;
		}
	}

	public void Init( long currencyGained ) {
		detailsText.text = System.String.Format( LanguageContext.GetScriptLanguageEntry( premiumCurrencyDetails ), currencyGained );
	}
	
	public override void ToastStart() {
		// We need to provide these, but at this time we dont actually do anything here.
	}
	
}
