/// <summary>
/// Describes one overview row: a player stat tag, how it is displayed, an optional tag that
/// replaces its name, and a base value. Five constructors funnel into the four-argument one. Any
/// constructor that omits baseValue stores 1, and any that omits displayType stores Default.
/// GetStat asks the given player to compute the tagged stat on every call.
/// </summary>
public class FacilityOverviewStat
{
    private string statTag;
    private FacilityOverviewStatDisplayType displayType;
    private string nameOverrideTag;
    private float baseValue;

    public FacilityOverviewStat(string statTag, string nameOverrideTag = null)
        : this(statTag, FacilityOverviewStatDisplayType.Default, nameOverrideTag)
    {
    }

    /// <summary>
    /// Chosen by calls such as (tag, 0f); a float second argument selects this overload over the
    /// string one.
    /// </summary>
    public FacilityOverviewStat(string statTag, float baseValue)
        : this(statTag, FacilityOverviewStatDisplayType.Default, null, baseValue)
    {
    }

    public FacilityOverviewStat(string statTag, string nameOverrideTag, float baseValue)
        : this(statTag, FacilityOverviewStatDisplayType.Default, nameOverrideTag, baseValue)
    {
    }

    public FacilityOverviewStat(string statTag, FacilityOverviewStatDisplayType displayType)
        : this(statTag, displayType, null)
    {
    }

    /// <summary>
    /// Supplies base value 1 for every entry built without an explicit float, such as the
    /// single-tag form via the string overload.
    /// </summary>
    public FacilityOverviewStat(string statTag, FacilityOverviewStatDisplayType displayType, string nameOverrideTag)
        : this(statTag, displayType, nameOverrideTag, 1f)
    {
    }

    public FacilityOverviewStat(string statTag, FacilityOverviewStatDisplayType displayType, string nameOverrideTag, float baseValue)
    {
        this.statTag = statTag;
        this.displayType = displayType;
        this.nameOverrideTag = nameOverrideTag;
        this.baseValue = baseValue;
    }

    public float BaseValue
    {
        get { return baseValue; }
    }

    public MeltaTro.Data.Stat GetStat(MeltaTro.Data.Player player)
    {
        return player.CalculateStat(statTag);
    }

    public string GetTag()
    {
        return statTag;
    }

    public string GetNameOverrideTag()
    {
        return nameOverrideTag;
    }

    public FacilityOverviewStatDisplayType GetDisplayType()
    {
        return displayType;
    }
}
