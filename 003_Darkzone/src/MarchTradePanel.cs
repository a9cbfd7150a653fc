/*
 * Lets the player split a currency amount across balanced sliders for a trade march and shows the
 * total, the capacity and the tax as values change. PopulatePanel binds the march, shows the
 * receiver, resets the sliders and disables Continue. Each slider change recomputes the tax and
 * turns Continue on once the total is above zero. Continue copies the positive slider amounts onto
 * the march and opens the confirm panel.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.UI;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity.Panel;
using System;

public class MarchTradePanel : WindowPanel
{
	public UnityEngine.UI.Text totalAmountText;
	public UnityEngine.UI.Slider totalAmountSlider;
	
	public UnityEngine.UI.Text taxAmountText;
	public UnityEngine.UI.Text taxRateText;

	public UnityEngine.UI.Text receiverName;

	March march;
	
	public BalancedSliderController sliderController;
	
	public UnityEngine.UI.Button continueButton;
	
	public TradeTaxHelpPanel taxHelpPanel;

	/// <summary>
	/// Adds one listener per slider; the lambda captures that iteration's slider.
	/// </summary>
	public void Start()
	{
		List<BalancedSlider> sliders = sliderController.GetSliders();
		if (sliders != null)
		{
			for (var i = 0; i < sliders.Count; i++)
			{
				var slider = sliders[i];
				slider.slider.onValueChanged.AddListener((sliderValue) => { OnResourceSliderChanged(sliderValue,  slider); });
			}
		}
	}

	void OnResourceSliderChanged(float sliderValue, BalancedSlider panel)
	{
		RefreshTaxPanel();

		long totalAmount = sliderController.GetTotalAmount();
		ButtonType buttonType = totalAmount > 0 ? ButtonType.Action : ButtonType.Disabled;
		ButtonUtils.ChangeButtonType(buttonType, continueButton);
	}

	/// <summary>
	/// receiverName is changed only when both the destination city and its player exist; otherwise
	/// it keeps its previous text.
	/// </summary>
	public void PopulatePanel(March march)
	{
		this.march = march;

		RealmCity destinationCity = MarchValidationUtils.GetDestinationCity(march);
		if (destinationCity != null)
		{
			Player destinationPlayer = destinationCity.player;
			if (destinationPlayer != null)
			{
				receiverName.text = destinationPlayer.GetName();
			}
		}
		
		ButtonUtils.ChangeButtonType(ButtonType.Disabled, continueButton);

		RefreshTradePanel();
		RefreshTaxPanel();
	}

	void RefreshTradePanel()
	{
		sliderController.Clear();
	}

	void RefreshTaxPanel()
	{
		Player initiator = march.GetOwner();

		// The stat is a fraction; 0.05 shows as "5%".
		double taxRate = initiator.GetStatValue("march_currency_tax_modifier");
		taxRateText.text = string.Format("{0:0.#}%", taxRate * 100);

		long maxCurrencyTradeAmount = (long)initiator.GetStatValue("march_currency_capacity");
		long totalSelectedAmount = sliderController.GetTotalAmount();

		totalAmountText.text = TextUtils.DisplayShortenedValue(totalSelectedAmount) + "/" + TextUtils.DisplayShortenedValue(maxCurrencyTradeAmount);
		// Fill of the total bar is selected over capacity, e.g. 2500 of 10000 gives 0.25.
		float sliderValue = (float)totalSelectedAmount / maxCurrencyTradeAmount;
		totalAmountSlider.value = sliderValue;

		// Rounded up, so any non-zero fraction costs a whole unit; 1001 at 0.05 is 50.05, which
		// becomes 51.
		long tax = (long)System.Math.Ceiling(totalSelectedAmount * taxRate);
		taxAmountText.text = tax > 0 ? CostUtils.LargeValueFormat(tax) : "0";
	}

	public void OnContinueClick()
	{
		// Cleared first so amounts from an earlier pass through this panel are replaced, not added
		// to. With a zero total the method stops after this step, leaving the march with no
		// currencies.
		march.currencies.Clear();

		long totalSelectedAmount = sliderController.GetTotalAmount();
		if (totalSelectedAmount > 0)
		{
			List<BalancedSlider> sliders = sliderController.GetSliders();
			for (var i = 0; i < sliders.Count; i++)
			{
				// Each slider is cast to MarchTradeSelectionPanel to read its currency type.
				var panel = (MarchTradeSelectionPanel)sliders[i];
				string currencyKey = panel.currencyType.GetCurrencyKey();
				long selectedAmount = panel.GetAmount();
				if (selectedAmount > 0)
				{
					march.AdjustCurrency(currencyKey, panel.GetAmount());
				}
			}

			UIController uiController = UIController.GetUIController();
			if (uiController != null)
			{
				var panel = uiController.marchUI.marchConfirmPanel;
				panel.PopulatePanel(march);
				ActivityManager.Show(panel, false);
			}
		}
	}

	public void OnResetClick()
	{
		RefreshTradePanel();
	}

	public void OnTaxInfoButtonClick()
	{
		ActivityManager.Show(taxHelpPanel, PanelType.Popup, true);
	}

	public void OnCloseClick()
	{
		ActivityManager.Close();
	}

	public override bool BlockInput()
	{
		return true;
	}
}
