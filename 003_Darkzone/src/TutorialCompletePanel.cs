using MeltaTro.Data;
using UnityEngine.UI;

/// <summary>
/// Shown when a tutorial step's reward holds premium currency: the amount the player received.
/// </summary>
public class TutorialCompletePanel : TutorialBaseUIPanel
{
	public Text rewardAmountText;

	public void ShowTutorialCompletePanel(Reward reward)
	{
		rewardAmountText.text = reward.GetCurrencies()[0].Quantity.LargeValueFormat();
		ShowTutorialBasePanel();
	}
}
