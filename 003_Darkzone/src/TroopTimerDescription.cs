/// <summary>
/// The text keys of the timers of troops.
/// </summary>
public class TroopTimerDescription
{
    // The key LanguageDefines.HealingTextTag translates.
    public const string HealingTextTag = "healing_text";
}
