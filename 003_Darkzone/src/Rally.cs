using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

/// <summary>
/// Data model class for an alliance rally. A rally can be in two states: briefing or deployed. At the
/// briefing stage, it has not yet been sent by its owner. Once it has been deployed, a march will exist instead,
/// and contains no situation room. Note that remote rallies won't have any data on the player in Player.Data,
/// so it is important to keep that information on the rally itself.
/// </summary>
public class Rally
{
    // ENUMERATIONS ------------------------------------------------------------
    public enum RallyState
    {
        Briefing,
        Deployed
    }

    // VARIABLES ---------------------------------------------------------------
    private Structure situationRoom;
    /// <summary>
    /// Null while the rally is briefing; set on deploy or from the constructor.
    /// </summary>
    private March march;
    private string playerName;
    private RallyState state;
    private string rallyType;
    private List<March> joinMarches;
    /// <summary>
    /// Stored on the rally because remote players' data is not held locally.
    /// </summary>
    private long realmUID; // Realm of rally creator is rallying to

    // INITIALIZATION ----------------------------------------------------------
    // A rally should be either created with a situation room structure, or a march
    // but not both.
    public Rally(string playerName, long realmUID, Structure situationRoom, March march)
    {
        this.playerName = playerName;
        this.situationRoom = situationRoom;
        this.march = march;
        this.realmUID = realmUID;

        // Passing a march always wins and the rally becomes deployed; otherwise state defaults to
        // Briefing.
        if (march != null)
        {
            state = RallyState.Deployed;
            // This assigns the parameter, not the field, so the field keeps any situation room
            // that was passed in.
            situationRoom = null;
        }

        // Passing both arguments as null would throw here.
        rallyType = situationRoom == null ? march.DestinationSubtype : situationRoom.RallyTargetType;
    }

    // GETTERS -----------------------------------------------------------------
    public string GetPlayerName()
    {
        return playerName;
    }

    public long GetRealmUID()
    {
        return realmUID;
    }

    public string GetTargetType()
    {
        return rallyType;
    }

    public void AddJoinMarch(March march)
    {
        if (joinMarches == null)
        {
            joinMarches = new List<March>();
        }

        joinMarches.Add(march);
    }

    public List<March> GetJoinMarches()
    {
        return joinMarches;
    }

    // METHODS -----------------------------------------------------------------
    public void Start(March march)
    {
        if (march == null)
        {
            LogUtils.LogError("Cannot start rally without a march");
            return;
        } 
        else if (state == RallyState.Deployed)
        {
            // A rally can only be started once, as there cannot be multiple rallies done at once.
            LogUtils.LogError("Unable to start rally as it's already deployed");
            return;
        }

        // After deploy, every getter reads the march, so the situation room is dropped.
        situationRoom = null;
        this.march = march;
        state = RallyState.Deployed;
        PlayerEvents.FireRallyEvent(new RallyEventArgs(RallyEventType.Started, this));
    }

    // In seconds.
    public long GetTimeRemaining()
    {
        if (state == RallyState.Deployed)
        {
            // Return march time remaining.
            return march.GetStageTimeRemaining();
        }
        else
        {
            // Return situation room rally countdown time remaining.
            return Math.Max(situationRoom.RallyStartTime - TimerManager.GetServerTimeSeconds(), 0);
        }
    }

    public bool CanStart()
    {
        return state == RallyState.Briefing && GetUnitCount() > 0 && GetTimeRemaining() > 0;
    }

    public bool IsFull()
    {
        return GetRemainingRallyCapacity() <= 0;
    }

    public bool IsInProgress()
    {
        if (state == RallyState.Deployed)
        {
            return true;
        }
        else
        {
            return RallyUtils.IsRallyInProgress(situationRoom);
        }
    }

    public int GetStartX()
    {
        if (state == RallyState.Deployed)
        {
            return march.StartX;
        }
        else
        {
            return situationRoom.City.X;
        }
    }

    public int GetStartY()
    {
        if (state == RallyState.Deployed)
        {
            return march.StartY;
        }
        else
        {
            return situationRoom.City.Y;
        }
    }

    public int GetTargetDestinationX()
    {
        if (state == RallyState.Deployed)
        {
            return march.DestinationX;
        }
        else
        {
            return situationRoom.RallyTargetX;
        }
    }

    public int GetTargetDestinationY()
    {
        if (state == RallyState.Deployed)
        {
            return march.DestinationY;
        }
        else
        {
            return situationRoom.RallyTargetY;
        }
    }

    public long GetTotalPower()
    {
        return GetUnitGroups().GetCurrentPower();
    }

    public long GetUnitCount()
    {
        var unitGroups = GetUnitGroups();
        long unitCount = 0;
        for (int i = 0; i < unitGroups.Count; ++i)
        {
            UnitGroup group = unitGroups[i];
            unitCount += group.GetUnitCount();
        }

        return unitCount;
    }

    public long GetJoinUnitCount()
    {
        if (joinMarches == null)
        {
            return 0;
        }

        long joinUnitCount = 0;
        for (int i = 0; i < joinMarches.Count; ++i)
        {
            March march = joinMarches[i];
            joinUnitCount += march.GetTotalUnitCount();
        }

        return joinUnitCount;
    }

    public List<UnitGroup> GetUnitGroups()
    {
        if (state == RallyState.Deployed)
        {
            return march.unitGroups;
        }
        else
        {
            return situationRoom.UnitGroups;
        }
    }

    public int GetContributorsCount()
    {
        return GetUnitGroups().Count;
    }

    public long GetOwnerUid()
    {
        if (state == RallyState.Deployed)
        {
            return march.GetOwner().UniqueId;
        }
        else
        {
            return situationRoom.City.Owner.UniqueId;
        }
    }

    public string GetOwnerName()
    {
        // A stored name takes priority, because a remote owner may have no local Player data.
        if (playerName != null)
        {
            return Player.GetDisplayName(playerName);
        }

        if (state == RallyState.Deployed)
        {
            return march.GetOwner().GetDisplayName();
        }
        else
        {
            return situationRoom.City.Owner.GetDisplayName();
        }
    }

    public March GetMarch()
    {
        return march;
    }

    public Structure GetSituationRoom()
    {
        return situationRoom;
    }

    public long GetRallyCapacity()
    {
        if (state == RallyState.Deployed)
        {
            // A deployed rally's capacity equals its unit count, so the remaining capacity is
            // always 0 and it reads as full.
            return GetUnitCount();
        }
        else
        {
            return GetSituationRoom().RallyCapacity;
        }
    }

    public long GetRemainingRallyCapacity()
    {
        // Example: capacity 1000, join units 300, own units 400 gives 300; the result is never
        // negative.
        return Math.Max(GetRallyCapacity() - GetJoinUnitCount() - GetUnitCount(), 0);
    }

    public RallyState GetState()
    {
        return state;
    }
}

/// <summary>
/// Event args used when rally updated occurs.
/// </summary>
public class RallyEventArgs : EventArgs
{
    // VARIABLES ---------------------------------------------------------------
    private readonly Rally rally;
    private readonly RallyEventType eventType;

    // INITIALIZATION ----------------------------------------------------------
    public RallyEventArgs(RallyEventType eventType)
        : this(eventType, null)
    {
    }

    public RallyEventArgs(RallyEventType eventType, Rally rally)
    {
        this.eventType = eventType;
        this.rally = rally;
    }

    // GETTERS -----------------------------------------------------------------
    public Rally GetRally()
    {
        return rally;
    }

    public RallyEventType GetEventType()
    {
        return eventType;
    }
}
