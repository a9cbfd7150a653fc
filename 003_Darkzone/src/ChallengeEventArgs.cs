/*
 * Payload for challenge events, built through static factories or subclasses because the
 * constructor is protected. Contribution events pass -1 as the UID and take the real UID from the
 * contribution. Start, end, calculating and added events pass the UID directly with no
 * contribution. The reload event carries neither.
 */
using System;
using MeltaTro.Data;
public class ChallengeEventArgs : EventArgs
{

    public readonly ChallengeEventType eventType;
    public readonly ChallengeContrib contribution;
    public readonly long challengeUid;

    protected ChallengeEventArgs(ChallengeEventType eventType, ChallengeContrib contribution, long challengeUid)
    {
        this.eventType = eventType;
        this.contribution = contribution;
        this.challengeUid = challengeUid;
        // A UID of zero or below counts as not given. If a contribution is present, the UID comes
        // from its Challenge value; for example, CreateContributionUpdateEvent with Challenge 42
        // yields challengeUid 42. Without a contribution the passed value stays, so a start event
        // created with 0 keeps 0.
        if (challengeUid <= 0 && contribution != null)
        {
            this.challengeUid = contribution.Challenge;
        }
    }

    /// <summary>
    /// The reload event has no contribution, so its UID stays at -1.
    /// </summary>
    public static ChallengeEventArgs CreateReloadedEvent()
    {
        return new ChallengeEventArgs(ChallengeEventType.Reloaded, null, -1);
    }

    public static ChallengeEventArgs CreateContributionUpdateEvent(ChallengeContrib contribution)
    {
        return new ChallengeEventArgs(ChallengeEventType.ContributionUpdate, contribution, -1);
    }

    public static ChallengeEventArgs CreateContributionRemoveEvent(ChallengeContrib contribution)
    {
        return new ChallengeEventArgs(ChallengeEventType.ContributionRemove, contribution, -1);
    }

    public static ChallengeEventArgs CreateChallengeStartEvent(long challengeUid)
    {
        return new ChallengeEventArgs(ChallengeEventType.ChallengeStart, null, challengeUid);
    }

    public static ChallengeEventArgs CreateChallengeEndEvent(long challengeUid)
    {
        return new ChallengeEventArgs(ChallengeEventType.ChallengeEnd, null, challengeUid);
    }

    public static ChallengeEventArgs CreateChallengeCalculatingEvent(long challengeUid)
    {
        return new ChallengeEventArgs(ChallengeEventType.ChallengeCalculating, null, challengeUid);
    }

    public static ChallengeEventArgs CreateChallengeAddedEvent(long challengeUid)
    {
        return new ChallengeEventArgs(ChallengeEventType.ChallengeAdded, null, challengeUid);
    }
}
