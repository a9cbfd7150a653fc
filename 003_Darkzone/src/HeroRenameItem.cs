/*
 * Shows the state of the rename item: how many the player owns with a use button, or, when none
 * are owned, its price with a buy button. Assigning Item refreshes the view, and SetBuyMode
 * switches between the two groups of controls.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization;

public class HeroRenameItem : MonoBehaviour
{
	public Text currentRenameItems;
	
	public Button useItemRenameButton;
    public Button buyItemRenameButton;
	public Image premiumCurrencyRenameImage;
	public Text premiumCurrencyRenameText;
	
	private Item item;
	public Item Item
	{
		get { return item; }
		set
		{
			item = value;
			UpdateState();
		}
	}
	
	#region State Management
	
	public void UpdateState()
	{
		var player = Player.GetCurrentPlayer();
		// With no current player the quantity counts as 0, so the buy view shows.
		int currentQuantity = player != null ? player.Inventory.Quantity(item.Subtype) : 0;
		
		if (currentQuantity > 0)
		{
			SetHaveNumber(currentQuantity);
		}
		else
		{
			SetHaveCost(item.GetCosts());
		}
	}
	
	public void SetHaveNumber(int count)
	{
		SetBuyMode(false);
		currentRenameItems.text = LanguageContext.GetScriptLanguageEntry("have_text") + "<color=#9AD5FEFF>" + count + "</color>";
	}
	
	public void SetHaveCost(List<Cost> costs)
	{
		SetBuyMode(true);
		
		// Only the first cost is shown, so the list needs at least one entry. If no currency
		// sprite is found, the previous icon stays.
		Cost displayCost = costs[0];
		premiumCurrencyRenameText.text = displayCost.Quantity.ToString();
		string iconName = EnumUtils.GetCurrencySpriteName(displayCost.TargetSubtype);
		Sprite iconResource = ResourceManager.GetCurrencySpriteResource(iconName);
		if (iconResource != null)
		{
			premiumCurrencyRenameImage.sprite = iconResource;
		}
	}
	
	#endregion
	
	public void SetBuyMode(bool buy)
	{
		useItemRenameButton.gameObject.SetActive(!buy);
		buyItemRenameButton.gameObject.SetActive(buy);
		currentRenameItems.gameObject.SetActive(!buy);
		premiumCurrencyRenameText.gameObject.SetActive(buy);
		premiumCurrencyRenameImage.gameObject.SetActive(buy);
	}
}
