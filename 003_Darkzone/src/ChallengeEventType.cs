/// <summary>
/// Challenge lifecycle events, plus contribution updates and removals.
/// </summary>
public enum ChallengeEventType
{
    ChallengeStart, // 0
    ChallengeEnd, // 1
    ChallengeCalculating, // 2
    ChallengeAdded, // 3
    Reloaded, // 4
    ContributionUpdate, // 5
    ContributionRemove, // 6
}
