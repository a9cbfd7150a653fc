/// <summary>
/// Boostable timer: shortened by seconds, exposes its timer and kind, and applies help.
/// </summary>
public interface IBoost
{
    void Boost(long seconds);
	GameTimer GetTimer();
    BoostType GetBoostType();
    void ApplyHelp();
    long HelpRequestId { get; set; }
}
