/*
 * Toast reporting that a hero was released, naming the hero and the player. The Init overload
 * taking a hero fills the single text field directly, so ToastStart and ToastEnd have nothing to
 * do. The overload taking an Item wraps it in an Entry and appends it to queue.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

/**
 * Shows that a hero was released
 */
public class HostileContainmentReleaseToastPanel : ToastPanel {

    public Text informationText;

    private List<Entry> queue = new List<Entry>();

    public void Init(Hero hero, string playerName) {
        // The template comes from the key hero_released_text, with the hero's name as {0} and the
        // player name as {1}.
        informationText.text = string.Format(LanguageContext.GetScriptLanguageEntry("hero_released_text"), hero.Name, playerName);
    }

    //### ToastPanel Overrides ###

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

    //### Details ###

    private struct Entry
    {
        public readonly Item item;

        public Entry(Item item)
        {
            this.item = item;
        }
    }

    public void Init ( Item item ) {
        Enqueue(item);
    }

    private void Enqueue(Item item)
    {
        Entry entry = new Entry(item);
        queue.Add(entry);
    }
}
