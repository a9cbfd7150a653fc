using System;
using MeltaTro.Data;
using MeltaTro.UI;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;

/// <summary>
/// Loot box row that takes a use quantity from an input field and can open a panel with the box's
/// loot chances.
/// </summary>
public class ScrollElementShopLootBox : ScrollElementShopExpanded
{
	public InputField useValue;
	public Text haveNone;

	/// <summary>
	/// Cached by SetNumberOwned and used as the upper bound when the input is clamped.
	/// </summary>
	private int itemQuantity = 0;

	public void Start()
	{
		haveNone.text = String.Format(LanguageContext.GetScriptLanguageEntry(shopHaveNoItems), 0);
	}

	public void OnChanceClick()
	{
		UIController uiController = UIController.GetUIController ();
		MoldManager moldManager = MoldManager.Get();
		ItemMold lootMold = moldManager.GetMold<ItemMold>(this.item.Subtype);

		uiController.mainHudPanel.LootBoxPercentageInformationPanel.Init (lootMold);

		ActivityManager.Show( uiController.mainHudPanel.LootBoxPercentageInformationPanel, PanelType.SECONDARY, false);
	}

	/// <summary>
	/// Clamps the typed quantity into the range 1 to the lesser of the owned count and 100. For
	/// example, 250 with 40 owned becomes 40, and 0 becomes 1. Text that is not a number is left as
	/// is.
	/// </summary>
	public void OnDeselectInput()
	{
		int value;

		// Is input a valid int?
		if (int.TryParse (useValue.text, out value)) {
			// Check if we have enough items, or we have reached our use limit
			if (value > itemQuantity || value > 100) {
				useValue.text = itemQuantity > 100 ? 100.ToString () : itemQuantity.ToString ();
			} else if (value < 1) {
				// Don't let value drop below one
				useValue.text = 1.ToString ();
			}
		}
	}

	/// <summary>
	/// Unparsable or empty input falls back to a single use. The value is not clamped here.
	/// </summary>
	protected override int GetNumUsed()
	{
		int value;

		// Try and convert our input to an int.
		if (int.TryParse (useValue.text, out value)) {
			return value;
		}

		// We didn't have any value, so early out.
		if (!string.IsNullOrEmpty (useValue.text)) {
			LogUtils.LogWarning ("Could not parse item use value to an int - " + item.Subtype);
		}

		// Return default value in case our input was invalid.
		return 1;
	}

	/// <summary>
	/// The count is shown as a suffix after the quantity field, for example "/12". When none are
	/// owned, the input and count are hidden and the "have none" text is shown.
	/// </summary>
	protected override void SetNumberOwned(int count)
	{
		bool haveItems = count > 0 ? true : false;
		itemQuantity = count;

		if (haveItems) {
			itemNumHave.text = "/" + count;
		}

		useButton.gameObject.SetActive (haveItems);
		useValue.gameObject.SetActive (haveItems);
		itemNumHave.gameObject.SetActive (haveItems);
		haveNone.gameObject.SetActive (!haveItems);
	}

	protected override void OnUseSucceeded(object sender, EventArgs e)
	{
		base.OnUseSucceeded (sender, e);
		// Resets the input to one use after each successful use.
		useValue.text = 1.ToString ();
	}
}
