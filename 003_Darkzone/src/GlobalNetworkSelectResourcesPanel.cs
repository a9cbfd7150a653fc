/*
 * The second trade step. The player spreads currency over balanced sliders, and the panel shows
 * the total loaded against march capacity plus the tax it would cost. Init reads the capacity and
 * tax stats, and each slider change calls OnResourceLoadChange. Continue needs a partner and a
 * non-zero load, then the partner's home city. If the city is unknown, it starts a player lookup
 * and retries from the update event; otherwise it builds a Delivery march carrying each slider's
 * amount and opens the dropship panel with it.
 */
using System;
using MeltaTro.Data;

using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;
using System.Collections.Generic;
using MeltaTro.UI;
using UnityEngine;
using UnityEngine.UI;

public class GlobalNetworkSelectResourcesPanel : MonoBehaviour
{

	public Text totalLoadValue;
	public Slider totalLoadBar;

	public Text totalTaxedValue;
	public Text taxRateValue;

	/// <summary>
	/// Set through SetTradingPartner by the ally panel's Next button. While it is null, Continue
	/// shows the "choose target" notice.
	/// </summary>
	private ScrollElementAllianceMemberTrade tradingTarget;

	public Button resetAllButton;
	public Button continueButton;

	public BalancedSliderController sliderController;

	/// <summary>
	/// Read once in Init. OnResourceLoadChange uses it both as the displayed maximum and as the
	/// progress bar's range.
	/// </summary>
	private long currencyCapacity;

	[Translate("Please choose a player before trying to trade.")]
	public const string trade_choose_target = "trade_choose_target";

	[Translate("Choose Target")]
	public const string trade_choose_target_title = "trade_choose_target_title";

	[Translate("Please add currency before trying to trade.")]
	public const string trade_add_currency = "trade_add_currency";

	[Translate("Add Currency")]
	public const string trade_add_currency_title = "trade_add_currency_title";

	private void Start()
	{
		this.resetAllButton.onClick.AddListener(OnResetAllButtonClick);
		this.continueButton.onClick.AddListener(OnContinueButtonClick);
	}

	public void SetTradingPartner(ScrollElementAllianceMemberTrade tradingTarget)
	{
		this.tradingTarget = tradingTarget;
	}


	public void Init()
	{
		Player player = Player.GetCurrentPlayer();

		this.currencyCapacity = (long)player.GetStatValue("march_currency_capacity");

		this.OnResourceLoadChange();

		double taxRateModifier = player.GetStatValue("march_currency_tax_modifier");

		// The stat is a fraction, so 0.15 shows as "15%" and 0.125 as "12.5%"; the format keeps at
		// most one optional decimal.
		this.taxRateValue.text = string.Format("{0:0.#}%", taxRateModifier * 100);

		this.sliderController.Clear();
	}

	public long GetLoadedResourceValue()
	{
		long ResourceLoadTotal = sliderController.GetTotalAmount();

		return ResourceLoadTotal;
	}

	public void OnResourceLoadChange()
	{
		long ResourceLoadTotal = this.GetLoadedResourceValue();


		this.totalLoadValue.text = TextUtils.DisplayShortenedValue(ResourceLoadTotal) + "/" + TextUtils.DisplayShortenedValue(this.currencyCapacity);
		// The bar is given the capacity and the room still free. For a capacity of 1000 with 250
		// loaded, the values 1000 and 750 are passed.
		this.totalLoadBar.value = UnityUtils.UpdateProgressSlider(this.currencyCapacity, this.currencyCapacity-ResourceLoadTotal);

		double taxRateModifier = Player.GetCurrentPlayer().GetStatValue("march_currency_tax_modifier");

		// Rounded up, so any fractional tax costs a whole unit. A load of 1001 at 0.05 gives
		// 50.05, which becomes 51.
		long tax = (long)Math.Ceiling(ResourceLoadTotal * taxRateModifier);

		// A zero or negative tax is shown as the plain text "0" instead of being formatted.
		this.totalTaxedValue.text = (tax > 0) ? CostUtils.LargeValueFormat(tax) : "0";

	}

	public void OnResetAllButtonClick()
	{
		this.sliderController.Clear();
	}

	public void OnContinueButtonClick()
	{
		if (this.tradingTarget == null)
		{
			NotificationBox.Show(LanguageContext.GetScriptLanguageEntry(trade_choose_target_title),
								LanguageContext.GetScriptLanguageEntry(trade_choose_target), NotificationStyle.Attention, NotificationButtonStyle.DefaultButtonOk);
			return;
		}

		// Blocks an empty delivery even when a partner has been chosen.
		if (this.sliderController.GetTotalAmount() == 0)
		{
			NotificationBox.Show(LanguageContext.GetScriptLanguageEntry(trade_add_currency_title),
								 LanguageContext.GetScriptLanguageEntry(trade_add_currency), NotificationStyle.Attention, NotificationButtonStyle.DefaultButtonOk);
			return;
		}

		Player tradingPlayer = this.tradingTarget.GetPlayer();

		City city = tradingPlayer.GetHome();

		if (city == null)
		{
			// Without a known home city there are no coordinates to march to, so the player is
			// fetched first.
			BaseTask task = new PlayerLookupTask(tradingPlayer.UniqueId);

			if (task.Execute())
			{
				// Unsubscribing first keeps one handler if Continue is pressed again before the
				// lookup answers.
				PlayerEvents.Get().PlayerUpdateEvent -= this.OnPlayerUpdateEvent;
				PlayerEvents.Get().PlayerUpdateEvent += this.OnPlayerUpdateEvent;
			}
			else
			{
				LogUtils.LogWarning("Failed to lookupPlayer");
			}
		}
		else
		{
			March march = March.Create(Player.GetCurrentHome(), Player.GetCurrentPlayer(), city.X, city.Y, MarchIntent.Delivery);

			// Cleared so the march carries only the amounts taken from the sliders below.
			march.currencies.Clear();

			List<BalancedSlider> sliders = this.sliderController.GetSliders();

			for (int i = 0; i < sliders.Count; ++i)
			{
				// Every slider is cast to MarchTradeSelectionPanel, and the cast throws if one is
				// of another type.
				MarchTradeSelectionPanel trade = (MarchTradeSelectionPanel)sliders[i];

				string currencyKey = EnumUtils.GetCurrencyKey(trade.currencyType);

				march.AdjustCurrency(currencyKey, trade.GetAmount());
			}
			UIController uiController = UIController.GetUIController();
			if (uiController != null)
			{
				MarchDropshipPanel panel = uiController.marchUI.marchDropshipPanel;
				panel.PopulatePanel(march);
				ActivityManager.Show(panel);
			}
		}
	}

	protected void OnPlayerUpdateEvent(object sender, EventArgs e)
	{
		PlayerUpdateEventArgs args = e as PlayerUpdateEventArgs;
		switch (args.EventType)
		{
			case PlayerUpdateEventType.LookupPlayer:
				// Unsubscribes before updating the target and calling Continue again. With the
				// home city now loaded, that call builds the march instead of starting another
				// lookup. Other event types are ignored.
				PlayerEvents.Get().PlayerUpdateEvent -= this.OnPlayerUpdateEvent;
				this.tradingTarget.SetPlayer(args.Player);
				this.OnContinueButtonClick();
				break;
		}
	}
}
