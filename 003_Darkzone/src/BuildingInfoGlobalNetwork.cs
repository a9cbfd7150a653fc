/*
 * Fills the global network info panel with the structure's resource carry capacity and the
 * effective resource tax. It then leaves the trade status at a fixed idle state with its timer and
 * slider hidden.
 */
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
using MeltaTro.Data;
using UnityEngine.UI;

public class BuildingInfoGlobalNetwork : BuildingInfoBaseClass {

	public Text resourceHelpCapacity;
	public Text resourceTax;
	public Text tradingStatus;
	public Text tradeTimeRemaining;
	public Text remainingText;
	public Slider tradeTimeRemainingSlider;

	override public void PopulateInfoPanel(Structure structure){
		base.PopulateInfoPanel (structure);

		Stat gnStat = structure.GetStat ("march_currency_capacity");
		// A missing capacity stat shows 0, and the int cast drops any fractional part.
		int gnCapacity = gnStat != null ? (int)gnStat.Value : 0;
		string capString = CostUtils.LargeValueFormat(gnCapacity);
		resourceHelpCapacity.text = capString;

		gnStat = structure.GetStat ("march_currency_tax_modifier");
		// The effective tax is the mold's base value plus this structure's modifier. For example,
		// a base of 0.30 with a modifier of -0.05 gives 0.25.
		StatMold baseTax = MoldManager.Get ().GetMold<StatMold> ("march_currency_tax_modifier");
		double baseRate = baseTax.CalculateValue ();
		double gnModifier = baseRate + (gnStat != null ? (double)gnStat.Modifier : 0);
		resourceTax.text = CostUtils.DisplayModifierAsNeutralPercentage(gnModifier);

		// This status is a literal string, not a translate tag as in the other panels.
		tradingStatus.text = "Idle";
		tradeTimeRemaining.gameObject.SetActive (false);
		remainingText.gameObject.SetActive (false);
		tradeTimeRemainingSlider.gameObject.SetActive (false);
	}
}
