/*
 * Holds the string keys of interface labels as public static fields, grouped by screen element,
 * each tagged with a Translate attribute carrying its English text.
 */
using BelsaNex.ClientUnity.Localization.Translate;

public static class LanguageDefines
{
    #region --- BUILD QUEUE ITEM ---

    /// <summary>
    /// The fields in this group and UnitsTextTag are not readonly, so any code can reassign them at
    /// runtime, unlike the later keys.
    /// </summary>
    [Translate("Completing")]
    public static string CompletingTextTag = "completing_text";

    [Translate("Upgrading")]
    public static string UpgradingTextTag = "upgrading_text";

    [Translate("Training")]
    public static string TrainingTextTag = "training_text";

    [Translate("Producing")]
    public static string ProducingTextTag = "producing_text";

    [Translate("Healing")]
    public static string HealingTextTag = "healing_text";

    #endregion

    #region --- COMMONS ITEMS VIEW ---

    [Translate("Units")]
    public static string UnitsTextTag = "units_text";
    /// <summary>
    /// The attribute text keeps its trailing colon, while the key itself is plain.
    /// </summary>
    [Translate("Have:")]
    public static readonly string ItemHaveTag = "item_have_text";
    [Translate("Cancel")]
    public static readonly string CancelTextTag = "cancel_text";
    [Translate("Available:")]
    public static readonly string AvailableTextTag = "available_text";

    #endregion


    #region --- MISSIONS ITEM ---

    [Translate("Alliance Mission")]
    public static readonly string AllianceMissionTextTag = "alliance_mission_text";
    [Translate("Daily Mission")]
    public static readonly string DailyMissionTextTag = "daily_mission_text";

    #endregion
}
