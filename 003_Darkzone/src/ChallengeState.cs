/// <summary>
/// Pairs a challenge uid, fixed at construction, with the last lifecycle stage recorded for it:
/// upcoming, running, finished awaiting results, or finished and processed.
/// </summary>
public class ChallengeState
{
    public enum State
    {
        Future,
        Active,
        Calculating,
        Ended
    }

    private long challengeUid;

    private State state;

    public ChallengeState(long challengeUid, State state)
    {
        this.challengeUid = challengeUid;
        this.state        = state;
    }

    public long GetChallengeUid()
    {
        return challengeUid;
    }

    public State GetState()
    {
        return state;
    }

    public void SetState(State state)
    {
        this.state = state;
    }
}
