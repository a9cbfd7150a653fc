/*
 * Displays one stat row, either from a plain name and integer or from a FacilityOverviewStat tag
 * resolved against the current player. For tagged stats, Init stores the resolved Stat and display
 * type in fields that the Display* formatters read, so those formatters depend on Init having run
 * first. The display type chooses how the player's value is transformed: negated, offset from 1,
 * reversed from 1, suffixed per minute or shown as a duration. The stat's LockValue flag picks
 * percentage or flat formatting.
 */
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class ComponentPanelFacilityOverviewStat : MonoBehaviour
{
    public Text statName;
    public Text statValue;
    private Stat stat;
    private FacilityOverviewStatDisplayType displayType;

    /// <summary>
    /// Localization key whose entry is appended to every per-minute value.
    /// </summary>
    [Translate("/min")]
    public const string facility_overview_display_type_per_min = "facility_overview_display_type_per_min";

    public void Init(string name, int value)
    {
        statName.text = name;
        statValue.text = value.ToString();
    }

    public void Init(FacilityOverviewStat statTag)
    {
        Player player = Player.GetCurrentPlayer();
        // With no current player the row keeps whatever text its prefab has.
        if (player == null)
        {
            return;
        }

        stat = statTag.GetStat(player);
        displayType = statTag.GetDisplayType();
        // An unresolvable tag logs the tag and removes the row. The return stops the rest of Init
        // from reading the null stat.
        if (stat == null)
        {
            LogUtils.LogError("STATTAG " + statTag.GetTag() + " IS INVALID");
            Destroy(gameObject);
            return;
        }

        // A non-empty override tag replaces the stat's server-side name with a script language
        // entry.
        statName.text = string.IsNullOrEmpty(statTag.GetNameOverrideTag()) ? LanguageContext.GetServerLanguageEntry(stat.GetName()) : LanguageContext.GetScriptLanguageEntry(statTag.GetNameOverrideTag()); ;
        statValue.text = GetValueFromStat(player, statTag);
    }

    private string GetValueFromStat(Player player, FacilityOverviewStat statTag)
    {
        switch (displayType)
        {
            case FacilityOverviewStatDisplayType.Default:
                return DisplayDefault(player, statTag);
            case FacilityOverviewStatDisplayType.Invert:
                return DisplayInvert(player);
            case FacilityOverviewStatDisplayType.RemoveBase:
                return DisplayRemoveBase(player);
            case FacilityOverviewStatDisplayType.NeutralReverse:
                return DisplayNeutralReverse(player);
            case FacilityOverviewStatDisplayType.PerMinute:
                return DisplayPerMinute(player);
            case FacilityOverviewStatDisplayType.Time:
                return DisplayTime(player);
            default:
                // An unhandled display type returns null, which becomes the value text.
                return null;
        }
    }

    private string DisplayDefault(Player player, FacilityOverviewStat statTag)
    {
        double statValue = player.GetStatValue(stat.Subtype);
        if (stat.LockValue) // is a percentage
        {
            // The sign of the stat definition's Modifier, not of the player's value, decides
            // between neutral and negative percentage formatting.
            if (stat.Modifier >= 0)
            {
                return CostUtils.DisplayModifierAsNeutralPercentage(statValue);
            }

            return CostUtils.DisplayNegativePercentage(statValue, statTag.BaseValue);
        }

        // The double is cast to int, so fractions are dropped before formatting.
        return CostUtils.LargeValueFormat((int)statValue);
    }
    private string DisplayPerMinute(Player player)
    {
        double statValue = player.GetStatValue(stat.Subtype);
        if (stat.LockValue) // is a percentage
        {
            if (stat.Modifier >= 0)
            {
                return CostUtils.DisplayModifierAsSignedPercentage(statValue) + LanguageContext.GetScriptLanguageEntry(facility_overview_display_type_per_min);
            }

            return CostUtils.DisplayNegativePercentage(statValue, 1) + LanguageContext.GetScriptLanguageEntry(facility_overview_display_type_per_min);
        }

        return CostUtils.LargeValueFormat((int)statValue)  + LanguageContext.GetScriptLanguageEntry(facility_overview_display_type_per_min);
    }
    
    private string DisplayInvert(Player player)
    {
        // The value is negated once here. In the flat branch the cast binds before "* -1", so the
        // sign is restored: 5 becomes -5, then (int)-5 × -1 = 5.
        double statValue = player.GetStatValue(stat.Subtype) * -1;
        if (stat.LockValue) // is a percentage
        {
            // In the percentage branch, the sign of the negated value chooses signed or neutral
            // formatting.
            if (statValue >= 0)
            {
                return CostUtils.DisplayModifierAsSignedPercentage(statValue);
            }

            return CostUtils.DisplayModifierAsNeutralPercentage(statValue);
        }

        return CostUtils.LargeValueFormat((int)statValue * -1);
    }

    private string DisplayRemoveBase(Player player)
    {
        double statValue = player.GetStatValue(stat.Subtype);
        if (stat.LockValue) // is a percentage
        {
            if (stat.Modifier >= 0)
            {
                // Subtracting 1 turns a multiplier into its change. For example, 1.25 is shown as
                // a 0.25 signed percentage.
                return CostUtils.DisplayModifierAsSignedPercentage(statValue - 1);
            }

            return CostUtils.DisplayNegativePercentage(statValue - 1, 1);

        }

        // Flat values have no base to remove, so the row shows empty text.
        LogUtils.LogError("TRYING TO REMOVE BASE FROM A FLAT VALUE");
        return string.Empty;
    }

    private string DisplayNeutralReverse(Player player)
    {
        // Shows the complement of the value. For example, 0.8 becomes 0.2.
        double statValue = 1 - player.GetStatValue(stat.Subtype);
        if (stat.LockValue) // is a percentage
        {
            return CostUtils.DisplayModifierAsNeutralPercentage(statValue);
        }

        return CostUtils.LargeValueFormat((int)statValue);
    }

    private string DisplayTime(Player player)
    {
        double statValue = player.GetStatValue(stat.Subtype);
        if (stat.LockValue) // is a percentage
        {
            LogUtils.LogError("TRYING TO FORMAT A PERCENTAGE FOR TIME");
            return string.Empty;
        }

        // Only flat values are shown as durations, after truncation to int.
        return TimeUtils.GetTimeDurationText((int)statValue);
    }
}
