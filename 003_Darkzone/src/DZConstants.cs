/// <summary>
/// Six achievement ID strings, named by headquarters levels 3, 5, 10, 15, 20 and 22 and declared
/// out of level order. As const fields, their values are built into the calling code.
/// </summary>
public static class DZConstants
{
    public const string achievement_hq_to_level_15 = "ACHIEVEMENT_ID_HQ_LEVEL_15";
    public const string achievement_hq_to_level_10 = "ACHIEVEMENT_ID_HQ_LEVEL_10";
    public const string achievement_hq_to_level_20 = "ACHIEVEMENT_ID_HQ_LEVEL_20";
    public const string achievement_hq_to_level_5 = "ACHIEVEMENT_ID_HQ_LEVEL_5";
    public const string achievement_hq_to_level_22 = "ACHIEVEMENT_ID_HQ_LEVEL_22";
    public const string achievement_hq_to_level_3 = "ACHIEVEMENT_ID_HQ_LEVEL_3";
}
