/*
 * Toast announcing a challenge event by name, together with a duration. Init and InitEnd both set
 * the server-localised name as the subtitle and turn the span from StartTime to EndTime into text.
 * They differ only in which message template receives that text. Nothing is queued, and ToastStart
 * does nothing.
 */
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class EventStartToastPanel : ToastPanel {

	public Text subTitle;
	public Text message;

	[Translate("This event will be active for {0}.", false)]
	static readonly string eventMessage = "event_start_toast_info";

	[Translate("This event will end in {0}.", false)]
	static readonly string eventEndingMessage = "event_end_toast_info";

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

	override public void ToastStart() {
	}

	public void Init( Challenge challenge ) {
		subTitle.text = LanguageContext.GetServerLanguageEntry(challenge.Name);
		// The duration is the difference of the two timestamps, in whatever unit Challenge stores
		// them. TimeUtils.GetTimeDurationText turns it into readable text.
		long timeDuration = challenge.EndTime - challenge.StartTime;

		string timeDurationText = TimeUtils.GetTimeDurationText(timeDuration);
		message.text = string.Format(LanguageContext.GetScriptLanguageEntry(eventMessage), timeDurationText);
	}

	public void InitEnd( Challenge challenge ) {
		subTitle.text = LanguageContext.GetServerLanguageEntry(challenge.Name);
		long timeDuration = challenge.EndTime - challenge.StartTime;

		string timeDurationText = TimeUtils.GetTimeDurationText(timeDuration);
		// Same span as in Init; only the template with the ending wording changes.
		message.text = string.Format(LanguageContext.GetScriptLanguageEntry(eventEndingMessage), timeDurationText);
	}
}
