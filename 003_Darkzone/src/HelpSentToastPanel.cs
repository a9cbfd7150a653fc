/*
 * Toast confirming that the player helped with some number of alliance requests, and showing what
 * that earned. Init does all the work up front; ToastStart does nothing.
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
using UnityEngine.UI;

/**
 * Toast confirming all alliance help requests have been sent
 */
public class HelpSentToastPanel : ToastPanel {

	public Text titleText;
	public Text detailsText;

	[Translate("Helped with {0} Request", false)]
	public const string allianceHelpTitleSingle = "alliance_help_sent_toast_title_single";

	[Translate("Helped with {0} Requests", false)]
	public const string allianceHelpTitlePlural = "alliance_help_sent_toast_title_plural";

	[Translate("Earned {0} ", false)]
	public const string allianceHelpDetails = "alliance_help_sent_toast_details";

	override public CanvasGroup CanvasGroup {
		get {
			return GetComponent<CanvasGroup>();
		}
	}

	override public RectTransform RectTransform {
		get {
			return GetComponent<RectTransform>();
		}
	}

	override public bool IsActionResponse {
		get {
			return false;
		}
	}

	public void Init( long requestCount ) {
		// Only a count of exactly 1 uses the singular title; 0 and larger counts use the plural.
		titleText.text = string.Format(requestCount == 1 ? LanguageContext.GetScriptLanguageEntry(allianceHelpTitleSingle) :
			LanguageContext.GetScriptLanguageEntry(allianceHelpTitlePlural), "<b>" + requestCount + "</b>");
        // Earnings scale linearly with the count. If the per-help quantity is 10, three requests
        // show 30.
        long earnings = requestCount * MeltaTro.Utils.AllianceUtils.GetHelpCurrencyQuantity();
		detailsText.text = string.Format( LanguageContext.GetScriptLanguageEntry(allianceHelpDetails), earnings);
	}

	override public void ToastStart() {
	}
}
