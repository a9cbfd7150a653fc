/*
 * Fills the invader location's information card: its localized name, its level, monster health as
 * a percentage and a bar, and the number of possible drops with the first reward item's crate icon
 * and quantity. Init draws everything in one pass.
 */
using UnityEngine;
using UnityEngine.UI;

using MeltaTro.Data;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;

public class InvaderAttackInformationContainer : MonoBehaviour
{
	public Text locationName;
	public Text locationLevel;
	public Text locationHealthLabel;
	public Slider healthSlider;
	public Button seeAllButton;
	public Text possibleDropsLabel;
	public Image lootSprite;
	public Text lootBoxQuantity;

	public void Init(Location location)
	{
		UpdateLocation (location);
		UpdatePossibleDrops (location);
	}

	private void UpdatePossibleDrops (Location location)
	{
		possibleDropsLabel.text = location.randomRewards.Count.ToString(); // total number of possible drops
		Reward reward = location.Reward.GetInstance();
		// Only the first item of the reward instance is shown; a null or empty item list hides the
		// quantity.
		Item item = reward.GetItems() == null || reward.GetItems().Count == 0 ? null : reward.GetItems()[0];
	
		
		if(item != null)
		{
			// Crafting-loot bundles get the armory crate sprite and every other subtype gets the
			// swarm crate; a quantity of 3 shows as x3.
			lootSprite.sprite = item.Subtype == "bundle_crafting_loot" ? SpriteUtils.GetSprite(ItemType.Bundle_ArmoryCrate) : SpriteUtils.GetSprite(ItemType.Bundle_SwarmCrate);
			lootBoxQuantity.gameObject.SetActive(true);
			lootBoxQuantity.text = "x" + item.Quantity;
		}
		else
		{
			lootBoxQuantity.gameObject.SetActive(false);
		}
	}

	private void UpdateLocation (Location location)
	{
		locationName.text = LanguageContext.GetServerLanguageEntry(location.Name);
		locationLevel.text = LanguageContext.GetScriptLanguageEntry("level_generic_text", null) + " <b>" + TextUtils.AddColorTags (location.Level.ToString (), TextUtils.highlightedHex) + "</b>";
		
		int maxHealth = location.GetMaxMonsterHealth ();
		int currentHealth = location.MonsterHealth;
		// 750 of 1000 health gives 75, formatted with "n2" as 75.00 with culture-dependent
		// separators; the slider gets the raw fraction 0.75.
		string healthPercent = (((float)currentHealth / maxHealth) * 100).ToString ("n2") + "%";
		
		locationHealthLabel.text = LanguageContext.GetScriptLanguageEntry ("health_generic_text", null) + " <b>" + TextUtils.AddColorTags (healthPercent, TextUtils.highlightedHex) + "</b>";
		healthSlider.value = (float)currentHealth / maxHealth;
		
	}
	 
	private void OnSeeDropsClick()
	{

	}

}
