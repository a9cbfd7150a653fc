/*
 * Draws an equipped item's small icon: the rarity colour on the glow and level badge, the slot
 * icon with its rarity material, and the level number. The number is coloured by rarity only at
 * the last level. For example, with 10 levels, Level 9 gives 9 + 1 == 10 and the number is
 * coloured.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using System;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Scene;
using MeltaTro.Scene;

public class EquippedItem : MonoBehaviour
{
	public Image gearIcon;
	public Image gearRarityGlow;
	public Image gearLevelBadge;
	public Text gearLevel;
	private Item gear;

	public Item Gear { get { return gear; } }

	public void SetItem(Item item)
	{
		gear = item;
		gearRarityGlow.color = TextUtils.rarityColors[gear.Rarity];
		gearIcon.sprite = ResourceManager.GetGearIconSpriteResource(EnumUtils.GetGearNameType(gear.Slot.Subtype));
		gearIcon.material = ResourceManager.GetGearMaterial(EnumUtils.GetMaterialRarityName(gear.Slot.Subtype, gear.Rarity));

		gearLevelBadge.color = TextUtils.rarityColors[gear.Rarity];
		if (gear.Level + 1 == gear.levels.Count)
		{
			gearLevel.text = TextUtils.ColorRarityText(gear.Level.ToString(), gear.Rarity);
		}
		else
		{
			gearLevel.text = gear.Level.ToString();
		}
	}
}
