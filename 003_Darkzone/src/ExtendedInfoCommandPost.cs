/*
 * Overrides the stat text for the hero XP loss modifier, showing one minus the rounded sum of the
 * global and per-level modifiers; all other stats use the base formatting.
 */
using BelsaNex.ClientUnity.Data;

public class ExtendedInfoCommandPost : ExtendedInfoPanelStructure
{
    protected override string GetTextFromStat(StatMold statMold)
    {
        if (statMold != null && statMold.subtype.Equals("hero_xp_loss_modifier"))
        {
            // Example: a global modifier of 0.1 plus a level modifier of 0.05 gives 0.15, so value
            // is 0.85 and shows as "0.85" unless lock_value selects a neutral percentage.
            double value = 1f - System.Math.Round(CalculateHeroXPLossModifier(statMold), 2);

            if (statMold.lock_value)
            {
                return CostUtils.DisplayModifierAsNeutralPercentage(value);
            }

            // Shown as a plain value with up to two decimal places.
            return value.ToString("0.##");
        }

        return base.GetTextFromStat(statMold);
    }

    private double CalculateHeroXPLossModifier(StatMold statMold)
    {
        StatMold baseModifierMold = MoldManager.Get().GetMold<StatMold>("hero_xp_loss_modifier");
        double baseModifier = baseModifierMold.modifier;
        double levelModifier = statMold.modifier;

        return baseModifier + levelModifier;
    }
}
