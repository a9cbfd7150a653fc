/// <summary>
/// Ways a facility stat is displayed; Default is last at 5, while value 0 is Invert.
/// </summary>
public enum FacilityOverviewStatDisplayType
{
    Invert,
    Time,
    RemoveBase,
    NeutralReverse,
    PerMinute,
    Default
};
