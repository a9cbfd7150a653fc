/*
 * Inventory row for loot boxes and packs where the player types how many to open. On deselect the
 * typed number is clamped between 1 and the lower of the owned quantity and 100. GetNumUsed
 * returns that number, or 1 if it cannot be parsed. The info button opens the drop-percentage
 * panel built from the item's mold.
 */
using UnityEngine;
using UnityEngine.UI;

using MeltaTro.Scene;

using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Activity;

public class ScrollElementInventoryLootBox : ScrollElementInventory 
{
	public InputField itemValueInput;
	public Text displayText;

	protected override void InfoButtonOnClick(global::MeltaTro.Data.Item item)
	{
		UIController uiController = UIController.GetUIController();

        MoldManager moldManager = MoldManager.Get();
        ItemMold itemMold = moldManager.GetMold<ItemMold>(item.Subtype);
        
        // Set the LootBox information.
        uiController.mainHudPanel.LootBoxPercentageInformationPanel.Init(itemMold);

        ActivityManager.Show(uiController.mainHudPanel.LootBoxPercentageInformationPanel, PanelType.PanelWindow, false);
	}

	public override void SetQuantity(int theQuantity)
	{
		quantity = theQuantity;
		item.Quantity = theQuantity;
		// The count carries a leading slash so it reads as the upper limit for the typed value.
		itemQuantity.text = "/" + CostUtils.LargeValueFormat(quantity);
	}

	public void OnSelectInput()
	{
	}

	public void OnDeselectInput()
	{
		int value;
		if (int.TryParse(itemValueInput.text, out value))
		{
			if (value > quantity || value > 100)
			{
				// Owning 250 and typing 300 gives 100, and owning 40 and typing 50 gives 40. Text
				// that is not a number is left as it is.
				itemValueInput.text = (quantity > 100) ? 100.ToString() : quantity.ToString();
			}
			else if (value < 1)
			{
				itemValueInput.text = "1";
			}
		}
	}

	// Used for calculating how many lootBoxes/swarmPacks we have to use at once.
	public override int GetNumUsed()
	{
		int numUsed;
		if (int.TryParse(itemValueInput.text, out numUsed))
		{
			return numUsed;
		}

		// Empty input falls back to 1 without logging a warning.
		if (!string.IsNullOrEmpty(itemValueInput.text))
		{
			LogUtils.LogWarning("Could not parse item use value to an int - " + item.Subtype);
		}

		return 1;
	}
}
