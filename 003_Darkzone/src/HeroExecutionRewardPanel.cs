/*
 * Shows the result of executing a hero: a message naming the executed hero in orange, that hero's
 * avatar thumbnail, and the icon and quantity of the first reward listed for the player's
 * Containment structure at its current level. Init fills every field and CloseOnClick closes the
 * panel.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class HeroExecutionRewardPanel : WindowPanel
{
	public Text message;

	public Text itemQuantity;

	public Image itemIcon;

	public Image avatar;

	[Translate("{0} has just been executed and you looted the following items from their corpse! Prepare your defenses for retaliation!")]
	public const string info = "hero_execution_info";

	public void Init(string heroName, int heroIcon, int rewardQuantity)
	{
		string value = TextUtils.AddColorTags(heroName, TextUtils.orangeHex);
		message.text = string.Format(LanguageContext.GetScriptLanguageEntry("hero_execution_info"), value);
		// When the home has no Containment structure, the level is null and the reward icon and
		// quantity keep their prior contents.
		Structure structureByBuildingType = Player.GetCurrentPlayer().GetHome().GetStructureByBuildingType(StructureType.Containment);
		StructureLevel structureLevel = (structureByBuildingType != null) ? ((StructureLevel)structureByBuildingType.GetCurrentLevel()) : null;
		if (structureLevel != null)
		{
			RandomReward randomReward = structureLevel.ExecuteRewards[0];
			DisplayReward(randomReward);
		}
		// The integer icon is cast straight to HeroAvatarType to choose the thumbnail.
		HeroAvatarType heroAvatarType = (HeroAvatarType)heroIcon;
		avatar.sprite = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName(heroAvatarType));
	}

	private void DisplayReward(RandomReward reward)
	{
		// Only the first item of the reward is shown, with its quantity as e.g. "x3".
		Item item = reward.Reward.GetItems()[0];
		ItemType itemTypeFromSubtype = EnumUtils.GetItemTypeFromSubtype(item.Subtype);
		itemIcon.sprite = SpriteUtils.GetSprite(itemTypeFromSubtype);
		itemQuantity.text = "x" + item.Quantity;
	}

	public void CloseOnClick()
	{
		ActivityManager.Back(false);
	}

	public override bool BlockInput()
	{
		return true;
	}
}
