using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

/// <summary>
/// The text keys of the timers of upgrades: a structure built (level 0) or upgraded, and research;
/// the target is the upgraded structure's or research's name.
/// </summary>
public class UpgradeTimerDescription : ITimerDescription
{
    [Translate("Building")]
    public const string BuildingTextTag = "building_text";
    // The keys LanguageDefines.UpgradingTextTag and TextUtils.researchingText translate.
    public const string UpgradingTextTag = "upgrading_text";
    public const string ResearchingTextTag = "researching_text";

    public string GetTimerActionName(ITimer timer)
    {
        UpgradeTimer upgradeTimer = timer as UpgradeTimer;
        if (upgradeTimer == null)
            return null;

        switch (upgradeTimer.GetTimerType())
        {
            case TimerType.Construction:
                return LanguageContext.GetScriptLanguageEntry(BuildingTextTag);
            case TimerType.Research:
                return LanguageContext.GetScriptLanguageEntry(ResearchingTextTag);
            default:
                return LanguageContext.GetScriptLanguageEntry(UpgradingTextTag);
        }
    }

    public string GetTimerActionDescription(ITimer timer)
    {
        UpgradeTimer upgradeTimer = timer as UpgradeTimer;
        return upgradeTimer != null ? LanguageContext.GetServerLanguageEntry(upgradeTimer.GetUpgradeable().GetName()) : null;
    }
}
