using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Localization;

/// <summary>
/// The text keys of the timers of troops: healing in a hospital, else training; the target is the
/// unit's name.
/// </summary>
public class TroopTimerDescription : ITimerDescription
{
    // The key LanguageDefines.HealingTextTag translates.
    public const string HealingTextTag = "healing_text";

    public string GetTimerActionName(ITimer timer)
    {
        TroopTimer troopTimer = timer as TroopTimer;
        if (troopTimer == null)
            return null;

        return LanguageContext.GetScriptLanguageEntry(troopTimer.GetTimerType() == TimerType.Healing ? HealingTextTag : LanguageDefines.TrainingTextTag);
    }

    public string GetTimerActionDescription(ITimer timer)
    {
        TroopTimer troopTimer = timer as TroopTimer;
        return troopTimer != null ? LanguageContext.GetServerLanguageEntry(troopTimer.unit.GetName()) : null;
    }
}
