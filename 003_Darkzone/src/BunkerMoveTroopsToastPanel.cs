/*
 * Builds a toast reporting that troops moved into the Bunker or were recalled to the Facility.
 * Init picks a title and a message template from isRecall, then formats the troop count into the
 * message. ToastStart and ToastEnd do nothing, so the panel is fully set up before it is shown.
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
using UnityEngine.UI;

public class BunkerMoveTroopsToastPanel : ToastPanel {

    public Text title;
    public Text message;

    /// <summary>
    /// Each Translate attribute pairs a lookup key with its default text. The key, not the text, is
    /// what gets passed to LanguageContext.
    /// </summary>
    [Translate("Troops Moved", false)]
    public const string troopsMovedTitle = "bunker_troops_moved_title";

    [Translate("Troops Recalled", false)]
    public const string troopsRecalledTitle = "bunker_troops_recalled_title";

    [Translate("You moved {0} troops to your Bunker.", false)]
    public const string troopsMovedMessage = "bunker_troops_moved_message";

    [Translate("You recalled {0} troops to your Facility.", false)]
    public const string troopsRecalledMessage = "bunker_troops_recalled_message";

    // Use this for initialization
    public void Init (bool isRecall, long numTroops) {
        title.text = isRecall ? LanguageContext.GetScriptLanguageEntry(troopsRecalledTitle) : LanguageContext.GetScriptLanguageEntry(troopsMovedTitle);
        string messageBase = isRecall ? LanguageContext.GetScriptLanguageEntry(troopsRecalledMessage) : LanguageContext.GetScriptLanguageEntry(troopsMovedMessage);
        // The count goes through CostUtils.LargeValueFormat before it fills the template's {0}
        // slot.
        message.text = string.Format(messageBase, CostUtils.LargeValueFormat(numTroops));
    }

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

    override public void ToastEnd() {
    }
}
