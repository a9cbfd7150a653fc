/*
 * Formats a research stat as a percentage with its sign flipped, so a modifier of -0.05 shows as
 * 5%; a missing stat shows as a dash.
 */
using BelsaNex.ClientUnity.Data;

public class TradeTaxReductionExtendedInfoPanel : ResearchExtendedInfoPanel
{
	protected override string GetTextFromStat(StatMold statMold)
	{
		if(statMold == null)
		{
			return "-";
		}
		
		return (statMold.modifier * -100) + "%";
	}
}
