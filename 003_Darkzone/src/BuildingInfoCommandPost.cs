/*
 * Fills the command post info panel with the structure's hero XP bonus and the player-wide share
 * of hero XP kept on loss.
 */
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Localization;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;

public class BuildingInfoCommandPost : BuildingInfoBaseClass {

    public Text heroBonusXP;
    public Text heroProtectedXP;

    override public void PopulateInfoPanel(Structure structure){
		base.PopulateInfoPanel (structure);

	    Stat bonusStat = structure.GetStat("hero_xp_modifier");
	    double bonusXP = bonusStat != null ? bonusStat.Modifier : 0;
	    heroBonusXP.text = CostUtils.DisplayModifierAsSignedPercentage(bonusXP);

	    double modifier = Player.GetCurrentPlayer().GetStatValue("hero_xp_loss_modifier");
	    // The player stat is the fraction of XP lost, so the protected share is its complement.
	    // For example, a loss modifier of 0.25 displays 75%.
	    heroProtectedXP.text = CostUtils.DisplayModifierAsNeutralPercentage(1 - modifier);

    }
}
