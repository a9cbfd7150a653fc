using MeltaTro.Data;
using UnityEngine.UI;

/// <summary>
/// One currency row of a trade: how much of currencyType goes with the march, up to the player's
/// march currency capacity and the amount of that currency the player holds.
/// </summary>
public class MarchTradeSelectionPanel : BalancedSlider
{
	public CurrencyType currencyType;
	public Text amountText;

	public void Awake()
	{
		slider.onValueChanged.AddListener(OnValueChanged);
	}

	protected virtual void OnValueChanged(float sliderValue)
	{
		OnUpdate();
	}

	public override long GetMaximumCapacity()
	{
		Player player = Player.GetCurrentPlayer();
		return player == null ? 0 : (long)player.GetStatValue("march_currency_capacity");
	}

	public override long GetCurrentCapacity()
	{
		Player player = Player.GetCurrentPlayer();
		return player == null ? 0 : player.CurrencySet.Quantity(currencyType);
	}

	protected override void OnUpdate()
	{
		if (amountText != null)
		{
			amountText.text = CostUtils.LargeValueFormat(GetAmount());
		}
	}
}
