/*
 * Toast reporting that a hero was executed, naming the hero and the player, with an optional
 * reward line. The Init overload taking a hero fills the text directly and shows the reward panel
 * only when a reward is given. The overload taking an Item wraps it in an Entry and appends it to
 * queue.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

/**
 * Shows the rewards the player got from executing a hero
 */
public class HostileContainmentExecuteToastPanel : ToastPanel {

    public Text informationText;
    public Text amountValue;
    public Image itemSprite;

    public GameObject rewardListComponent;
    public GameObject rewardPanel;

    private List<Entry> queue = new List<Entry>();

    public void Init(Hero hero, string playerName, HeroExecuteReward reward) {
        // The template comes from the key hero_executed_text, with the hero's name in {0} and the
        // player name in {1}.
        informationText.text = string.Format(LanguageContext.GetScriptLanguageEntry("hero_executed_text"), hero.Name, playerName);

        if (reward != null) {
            rewardPanel.SetActive(true);
            // The quantity is shown like "3 x", beside the sprite for the item type resolved from
            // the reward's subtype.
            amountValue.text = reward.quantity + " x";
            itemSprite.sprite = SpriteUtils.GetSprite(EnumUtils.GetItemTypeFromSubtype(reward.subtype));
        } else {
            // A null reward hides the whole reward panel, so the amount and sprite fields are not
            // shown at all.
            rewardPanel.SetActive(false);
        }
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
