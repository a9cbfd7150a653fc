using MeltaTro.UI;
using UnityEngine;
using BelsaNex.ClientUnity.Activity;

/// <summary>
/// Opened from a currency of the HUD header: the store's items that give currencies or boost them.
/// </summary>
public class ItemsResourcePanel : MonoBehaviour
{
	public ItemsCategoryPanel itemsCategoryPanel;

	public void OnHeaderButtonPressClick(CurrencyType currencyType)
	{
		itemsCategoryPanel.PopulatePanel(new[] { ShopCategoryType.Currency, ShopCategoryType.CurrencyBoosts });
		ActivityManager.NewActivity(itemsCategoryPanel);
	}
}
