/*
 * Welcome window for a player who is returning or has been relocated to a new region, offering
 * 1000 premium currency plus a move pack or a returning pack. Init records the placement and fills
 * in the header, lore text and reward visuals. OnCollectClick grants the rewards for the recorded
 * placement and closes the window, so Init should run first for the grant to match the text.
 * ShowPanel opens the window at once when no activity is running; otherwise it waits on
 * LastActivityEnded until none remain.
 */
using MeltaTro.Localization;
using System;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;

public class ReturningMovingPlayer : WindowPanel {


    //Translation Keys
    [Translate("Return to Battle Commander!")]
    public const string returnToBattleCommander = "return_to_battle_text";

    [Translate("Welcome to Region {0} Commander!")]
    public const string welcomeToRegionText = "welcome_to_region_text";

    [Translate("Commander, you have entered a new Region, we’ve scavenged the area and obtained some supplies and MOVs you may find useful. ")]
    public const string playerMoveLore = "player_move_lore_text";

    [Translate("Commander, we thought you had been lost to an Alien abduction! Our Facility has been moved to a new location and our Outposts are lost. We did managed to procure some supplies and MOVs that you may find useful. Welcome back!")]
    public const string returningPlayerLore = "returning_player_lore_text";

	public Text headerText;
	public Text descriptionText;
	public GameObject rewardPanels;

	/// <summary>
	/// Set by Init and read by OnCollectClick to choose which pack is granted.
	/// </summary>
	public PlacementType thisPlacement;

	public Image currencyImage;
	public Text currencyValue;

	public Image bundleImage;
	public Text bundleItem;



	public enum PlacementType {
		Returning,
		Relocating
	}



	public void Init(PlacementType teleportPlacementType) {
		thisPlacement = teleportPlacementType;
		Player player = Player.GetCurrentPlayer();

		string currency = PlayerUtils.GetPremiumCurrency();
	
		// The relocating header names the player's current realm from the realm cache; with no
		// RealmController, the method stops after recording the placement and leaves the texts and
		// images as they were.
		if (teleportPlacementType == PlacementType.Relocating) {
			RealmController realmController = RealmController.Get();
			
			if (realmController == null) {
				return;
			}

			RealmCache realmCache = realmController.GetRealmCache(player.realmUID.GetUniqueId());
			headerText.text = String.Format(BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry(welcomeToRegionText), realmCache.Realm.Name);
			descriptionText.text = BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry(playerMoveLore);

			string currencyName = EnumUtils.GetCurrencyLargeSpriteName(currency);
            Sprite currencySprite = ResourceManager.GetCurrencySpriteLargeResource(currencyName);
            currencyImage.sprite = currencySprite;
			currencyValue.text = "1000 " + LanguageContextHelper.GetNameFromMold("currency", currency);

			bundleImage.sprite = SpriteUtils.GetSprite(EnumUtils.GetItemTypeFromSubtype("player_move_pack"));
			bundleItem.text = "1 x " + LanguageContextHelper.GetNameFromMold("item", "player_move_pack");
		} else {
			if (teleportPlacementType == PlacementType.Returning) {
				// The returning entry takes no format arguments, so String.Format only passes it
				// through.
				headerText.text = String.Format(BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry(returnToBattleCommander));
				descriptionText.text = BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry(returningPlayerLore);

				string currencyName = EnumUtils.GetCurrencyLargeSpriteName(currency);
				Sprite currencySprite = ResourceManager.GetCurrencySpriteLargeResource(currencyName);
				currencyImage.sprite = currencySprite;
				currencyValue.text = "1000 " + LanguageContextHelper.GetNameFromMold("currency", currency);

				bundleImage.sprite = SpriteUtils.GetSprite(EnumUtils.GetItemTypeFromSubtype("returning_player_pack"));
				bundleItem.text = "1 x " + LanguageContextHelper.GetNameFromMold("item", "returning_player_pack");
			}
		}
	}

	/// <summary>
	/// Both paths hand the window to ActivityManager, either directly or later through
	/// OnActivityEnded.
	/// </summary>
	public void ShowPanel() {
		if(ActivityManager.HasActivity()) {
			ActivityManager am = ActivityManager.GetActivityManager();
			am.LastActivityEnded += OnActivityEnded;
		} else {
			ActivityManager.Show(this);
		}
	}

	/// <summary>
	/// Stays subscribed while any activity remains, so the window opens only once the last one
	/// ends, and then unsubscribes so later ends don't open it again.
	/// </summary>
	public void OnActivityEnded(IActivity source) {
		if(ActivityManager.HasActivity()) {
			return;
		}
		ActivityManager.NewActivity(this);
		ActivityManager am = ActivityManager.GetActivityManager();
		am.LastActivityEnded -= OnActivityEnded;
	}

	public void OnCollectClick() {
		Player player = Player.GetCurrentPlayer();

		string currency = PlayerUtils.GetPremiumCurrency();
	
		if (thisPlacement == PlacementType.Relocating) {
			// The rewards match what Init displayed for the same placement: 1000 premium currency
			// and one pack.
			player.CurrencySet.Add(currency, 1000);
			player.Inventory.AddItem("player_move_pack", 1);
		} else { if (thisPlacement == PlacementType.Returning) {
			player.CurrencySet.Add(currency, 1000);
			player.Inventory.AddItem("returning_player_pack", 1);
		}}

		ActivityManager.Back();
	}

public void OnEnable() {}
public void OnDisable() {}

				/// <summary>
				/// Both overrides return true, so the window blocks input behind it and asks for
				/// the dark blur.
				/// </summary>
				public override bool BlockInput() {
					return true;
				}
				public override bool DarkBlur() {
					return true;
				}
}
