/*
 * A trade slider that, after the base handling, asks the trade panel's resources panel to refresh
 * its load and tax totals on each change.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlobalNetworkTradeSelectionPanel : MarchTradeSelectionPanel
{
	protected override void OnValueChanged(float sliderValue)
	{
		base.OnValueChanged(sliderValue);

		UIController uiController = UIController.GetUIController();

		uiController.mainHudPanel.tradePanel.selectResourcesPanel.OnResourceLoadChange();
	}
}
