/*
 * Remembers the last known stage of each of the current player's challenges and compares it with
 * the stage derived from the player's network challenge data. UpdateChallenges walks the active,
 * future and past lists, classifies each challenge with GetChallengeState and fires a challenge
 * event for each new challenge or stage change. Passing fireEvents = false records stages without
 * any events.
 */
using System.Collections.Generic;
using MeltaTro.Data;

public class ChallengeTracker
{
    /// <summary>
    /// Within this class, entries are added once per new uid and dropped only by clearing the whole
    /// list.
    /// </summary>
    protected List<ChallengeState> challengeStates;

    public ChallengeTracker ()
    {
        challengeStates = new List<ChallengeState>();
    }

    public int TrackedChallengeCount()
    {
        return challengeStates.Count;
    }

    public bool Contains(long challengeUid)
    {
        foreach (ChallengeState state in challengeStates)
        {
            if (state.GetChallengeUid() == challengeUid)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the first entry for the uid, or null when it is untracked; PopulateChallengeList
    /// uses that null to spot new challenges.
    /// </summary>
    public ChallengeState GetKnowState(long challengeUid)
    {
        foreach (ChallengeState state in challengeStates)
        {
            if (state.GetChallengeUid() == challengeUid)
                return state;
        }

        return null;
    }

    public void UpdateChallenges(bool fireEvents = true)
    {
        Player player = Player.GetCurrentPlayer();

        // Missing player or challenge data wipes every tracked state, so the next successful
        // update treats all challenges as new.
        if (player == null)
        {
            LogUtils.LogWarning("Missing player when tracking challenges");
            challengeStates.Clear();
            return;
        }

        PlayerChallenges challenges = player.NetworkChallenges;

        if (challenges == null)
        {
            challengeStates.Clear();
            return;
        }

        PopulateChallenges(challenges, fireEvents);
    }

    /// <summary>
    /// Finished takes precedence over active: a finished challenge counts as Calculating until
    /// Processed is set, then as Ended.
    /// </summary>
    public ChallengeState.State GetChallengeState(Challenge challenge)
    {
        if (challenge.IsFinished())
        {
            if (challenge.Processed)
                return ChallengeState.State.Ended;
            else
                return ChallengeState.State.Calculating;
        }

        if (challenge.IsActive())
            return ChallengeState.State.Active;

        return ChallengeState.State.Future;
    }

    private void PopulateChallenges(PlayerChallenges challenges, bool fireEvents)
    {
        // A uid present in more than one list is compared by each in turn, so the last list
        // processed decides its stored stage.
        PopulateChallengeList(challenges.activeChallenges, fireEvents);
        PopulateChallengeList(challenges.futureChallenges, fireEvents);
        PopulateChallengeList(challenges.pastChallenges, fireEvents);
    }

    private void PopulateChallengeList(List<MeltaTro.Data.Challenge> challenges, bool fireEvents)
    {
        foreach (MeltaTro.Data.Challenge challenge in challenges)
        {
            ChallengeState state    = GetKnowState(challenge.UniqueId);
            ChallengeState.State newState = GetChallengeState(challenge);

            // A first sighting fires only an added event, whatever stage the challenge is already
            // in.
            if (state == null)
            {
                if (fireEvents)
                {
                    PlayerEvents.FireChallengeEvent(ChallengeEventArgs.CreateChallengeAddedEvent(challenge.UniqueId));
                }

                challengeStates.Add(new ChallengeState(challenge.UniqueId, newState));
            }
            else if (newState != state.GetState())
            {
                // Moving to Future fires an added event, and Active, Ended or Calculating fire
                // their matching events. The new stage is stored even when events are suppressed.
                if (fireEvents)
                {
                    if (newState == ChallengeState.State.Future)
                    {
                        PlayerEvents.FireChallengeEvent(ChallengeEventArgs.CreateChallengeAddedEvent(challenge.UniqueId));
                    }
                            
                    if (newState == ChallengeState.State.Active)
                    {
                        PlayerEvents.FireChallengeEvent(ChallengeEventArgs.CreateChallengeStartEvent(challenge.UniqueId));
                    }
                    else if (newState == ChallengeState.State.Ended)
                    {
                        PlayerEvents.FireChallengeEvent(ChallengeEventArgs.CreateChallengeEndEvent(challenge.UniqueId));
                    }
                    else if (newState == ChallengeState.State.Calculating)
                    {
                        PlayerEvents.FireChallengeEvent(ChallengeEventArgs.CreateChallengeCalculatingEvent(challenge.UniqueId));
                    }
                }

                state.SetState(newState);
            }
        }
    }
}
