/// <summary>
/// Twelve alliance cache kinds, valued 0 to 11 in declaration order, so reordering members changes
/// their numeric values.
/// </summary>
public enum AllianceCacheType
{
    Basic,
    Bronze,
    Silver,
    Gold,
    Platinum,
    MinorAllianceCache,
    RegularAllianceCache,
    EpicAllianceCache,
    RegularEventsCache,
    EpicEventsCache,
    Festive,
    InvaderCache,
}
