/*
 * Caches one alliance and its member list for a single alliance uid and fetches either one from
 * the server on demand. LookupAlliance and LookupMembers return the cached value or, on a miss,
 * return null and start a lookup task. The fetch runs only if no task of that kind is already
 * held, while the Force methods always start one. Each task's reply handler stores the result
 * through SetAlliance or SetMembers, which raise AllianceRetrieved or MembersRetrieved through
 * MessageQueue. A caller that gets null should therefore listen for those events rather than poll.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientFramework.Time;
using MeltaTro.Data;

public class AllianceContainer
{
    public static long AdvisoryExpiryTimeSeconds = 300;

    public EventHandler MembersCached;
    private Alliance alliance;
    private List<Player> members;
    /// <summary>
    /// Server time in seconds, set only by UpdateLastAccess; stays 0 until that is first called.
    /// </summary>
    private long lastAccess;

    private AllianceLookupTask allianceLookupTask;
    private AllianceLookupMembersTask allianceMembersLookupTask;
    /// <summary>
    /// Fixed at construction; every lookup task is built from this uid even when no Alliance object
    /// is cached yet.
    /// </summary>
    private readonly long allianceUid;

    /// <summary>
    /// Caches the given alliance and takes the uid from it, so the alliance must not be null here.
    /// </summary>
    public AllianceContainer(Alliance alliance)
    {
        this.alliance = alliance;
        this.allianceUid = alliance.GetUniqueIdObject().GetUniqueId();
    }

    /// <summary>
    /// Starts with nothing cached; the first LookupAlliance or LookupMembers call triggers the
    /// fetch.
    /// </summary>
    public AllianceContainer(long allianceUid)
    {
        this.allianceUid = allianceUid;
        this.alliance = null;
        this.members = null;
    }

    public long LastAccess
    {
        get { return lastAccess; }
    }

    public event EventHandler AllianceRetrieved;
    public event EventHandler MembersRetrieved;

    public void UpdateLastAccess()
    {
        lastAccess = TimerManager.GetServerTimeSeconds();
    }

    public bool HasMembersCached()
    {
        return null != members;
    }

    public bool HasAllianceCached()
    {
        return null != alliance;
    }
    /// <summary>
    /// Reads members directly, so HasMembersCached should be true first. Matches when some member's
    /// alliance uid equals the player's alliance uid, and only when both uids are set.
    /// </summary>
    public bool IsPlayerInAlliance(Player player)
    {
        for (int i = 0; i < members.Count; i++)
        {
            Player member = members[i];
            if (member.allianceUID.HasUniqueId() && player.allianceUID.HasUniqueId() && member.allianceUID.GetUniqueId() == player.allianceUID.GetUniqueId())
            {
                return true;
            }

        }
        return false;
    }

    /// <summary>
    /// Linear scan by player uid; returns null both when nothing is cached and when no member
    /// matches.
    /// </summary>
    public Player GetCachedPlayer(long playerUid)
    {
        if (null == members)
        {
            return null;
        }

        for (int j = 0; j < this.members.Count; j++)
        {
            Player member = this.members[j];
            if (member.UniqueId == playerUid)
            {
                return member;
            }
        }
        return null;
    }

    /// <summary>
    /// Storing null empties the cache without raising an event, so listeners only ever receive a
    /// non-null alliance.
    /// </summary>
    public void SetAlliance(Alliance alliance)
    {
        this.alliance = alliance;
        if (null != alliance)
        {
            MessageQueue.Invoke(this.AllianceRetrieved, alliance);
        }
    }

    /// <summary>
    /// A null list clears the cache without raising an event.
    /// </summary>
    public void SetMembers(List<Player> members)
    {
        this.members = members;
        // Keeps the alliance's member count in step with the fetched list, for example 12 players
        // sets NetworkMemberCount to 12; this is skipped when the alliance itself is not cached
        // yet.
        if (null != alliance && null != members)
        {
            alliance.NetworkMemberCount = members.Count;
        }
        if (null != members)
        {
            MessageQueue.Invoke(this.MembersRetrieved, members);
        }
    }

    /// <summary>
    /// Returns null on a miss, so the result is only usable once AllianceRetrieved has fired.
    /// </summary>
    public Alliance LookupAlliance()
    {
        if (null == alliance)
        {
            this.RetrieveAlliance();
            return null;
        }
        return this.alliance;
    }

    public Alliance GetCachedAllianceWithoutLookup()
    {
        return this.alliance;
    }

    /// <summary>
    /// Skips the in-flight check and replaces the held task. The earlier task keeps its
    /// subscription, so its reply still reaches OnAllianceReceived.
    /// </summary>
    public void ForceAllianceRefresh()
    {
        this.DoRetrieveAlliance();
    }

    public List<Player> LookupMembers()
    {
        if (null == members)
        {
            this.RetrieveMembers();
            return null;
        }
        return this.members;
    }

    private void RetrieveAlliance()
    {
        
        // The task field is cleared when its reply or failure comes, so a miss after a reply
        // without an alliance, or after a failed request, starts a new fetch.
        if (this.allianceLookupTask != null)
        {
            return;
        }
        this.DoRetrieveAlliance();
    }

    private void DoRetrieveAlliance()
    {
        // The field is set before Execute so RetrieveAlliance sees a task as pending; if Execute
        // fails it is cleared again so the next miss can retry.
        this.allianceLookupTask = new AllianceLookupTask(allianceUid);
        if (this.allianceLookupTask.Execute())
        {
            this.allianceLookupTask.AllianceReceived += new EventHandler(this.OnAllianceReceived);
        }
        else
        {
            this.allianceLookupTask = null;
        }
    }

    private void OnAllianceReceived(object sender, EventArgs e)
    {
        // The task delivers its payload as the event sender. If that is not an Alliance, the cast
        // gives null, and SetAlliance then stores null without raising an event.
        Alliance alliance = sender as Alliance;
        this.allianceLookupTask = null;
        this.SetAlliance(alliance);
    }

    private void RetrieveMembers()
    {
        if (this.allianceMembersLookupTask != null)
        {
            return;
        }
        this.DoRetrieveMembers();
    }

    public void ForceMemberRefresh()
    {
        this.DoRetrieveMembers();
    }

    private void DoRetrieveMembers()
    {
        this.allianceMembersLookupTask = new AllianceLookupMembersTask(this.allianceUid);
        if (this.allianceMembersLookupTask.Execute())
        {
            this.allianceMembersLookupTask.AllianceMembersReceived += new EventHandler(this.OnAllianceMembersRecieved);
        }
        else
        {
            this.allianceMembersLookupTask = null;
        }
    }

    private void OnAllianceMembersRecieved(object sender, EventArgs e)
    {
        // The member list also arrives as the event sender.
        List<Player> receivedMembers = sender as List<Player>;
        Player currentPlayer = Player.GetCurrentPlayer();
        // Without a current player the reply is dropped and nothing is stored.
        if (null == currentPlayer)
        {
            return;
        }
        // Puts the live current-player object in place of its server copy. Alliance.GetPower
        // compares entries against Player.GetCurrentPlayer to use local Power instead of
        // NetworkPower.
        for (int i = 0; i < receivedMembers.Count; i++)
        {
            Player player = receivedMembers[i];
            if (player.UniqueId == currentPlayer.UniqueId)
            {
                receivedMembers[i] = currentPlayer;
            }
        }
        this.SetMembers(receivedMembers);
    }

}
