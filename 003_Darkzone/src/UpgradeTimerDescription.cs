using BelsaNex.ClientUnity.Localization.Translate;

/// <summary>
/// The text keys of the timers of upgrades: a structure built (level 0) or upgraded, and research.
/// </summary>
public class UpgradeTimerDescription
{
    [Translate("Building")]
    public const string BuildingTextTag = "building_text";
    // The keys LanguageDefines.UpgradingTextTag and TextUtils.researchingText translate.
    public const string UpgradingTextTag = "upgrading_text";
    public const string ResearchingTextTag = "researching_text";
}
