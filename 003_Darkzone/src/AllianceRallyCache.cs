/*
 * Holds the rally list for one alliance. The list is rebuilt from the server's alliance rally
 * reply and adjusted locally when rallies are created or removed. RequestRallies starts an
 * AllianceRalliesTask and keeps it in ralliesTask until a reply or a non-blocked failure arrives,
 * so only one request runs at a time. OnRalliesReceived turns each same-alliance player's
 * future-dated situation rooms into briefing rallies and their Rally-intent marches into deployed
 * rallies. It then hangs join marches on the briefing rally at each march's destination. Listeners
 * learn of changes through OnRalliesChanged and, for rebuilds and creations, through PlayerEvents
 * rally events.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Time;
using MeltaTro.Data;

/// <summary>
/// Cache for all the alliances rallies. This cache will be updated every time an alliance is
/// changed or when the current client player created their own rally.
/// </summary>
public class AllianceRallyCache
{
    // EVENTS ------------------------------------------------------------------
    public event EventHandler OnRalliesChanged;

    // CONSTANTS ---------------------------------------------------------------
    private readonly long allianceUid;

    // VARIABLES ---------------------------------------------------------------
    private List<Rally> rallies;
    /// <summary>
    /// Non-null only while a request is in flight; IsRequestingRallies and the guard in
    /// RequestRallies both rely on it.
    /// </summary>
    private AllianceRalliesTask ralliesTask;

    // INITIALIZATION ----------------------------------------------------------
    public AllianceRallyCache(long allianceUid)
    {
        this.allianceUid = allianceUid;
        // Stays null until the first rally is added, so a fresh cache reports HasRallies false and
        // Count 0.
        this.rallies = null;
    }

    // GETTERS -----------------------------------------------------------------
    public long GetAllianceUid()
    {
        return allianceUid;
    }

    public bool IsRequestingRallies()
    {
        return ralliesTask != null;
    }

    public bool HasRallies()
    {
        return rallies != null;
    }

    public int Count()
    {
        return rallies != null ? rallies.Count : 0;
    }

    /// <summary>
    /// Returns the live list, not a copy, and null when no rally has been added yet; a rebuild
    /// clears and refills this same instance, so holders of the reference see it change.
    /// </summary>
    public List<Rally> GetRallies()
    {
        // @NOTE: Avoid using ToList since it allocates new memory.
        return rallies;
    }

    // METHODS -----------------------------------------------------------------
    public void RequestRallies()
    {
        // A second call while a request is pending is ignored rather than starting a parallel
        // request.
        if (ralliesTask != null)
        {
            return;
        }

        ralliesTask = new AllianceRalliesTask();
        ralliesTask.RequestFailedEvent += OnRequestFailed;
        ralliesTask.OnRalliesReceived += OnRalliesReceived;
        // If Execute reports failure the task is dropped, so a later call can start a new request.
        if (!ralliesTask.Execute())
        {
            ralliesTask = null;
        }
    }

    // Called when there is an issue with sending the request.
    private void OnRequestFailed(object sender, EventArgs e)
    {
        // A failure that arrives after the cache has already let go of its task is ignored.
        if (ralliesTask == null)
        {
            return;
        }

        NetCommandRequest request = sender as NetCommandRequest;
        // A CommandBlocked error keeps the task and its handlers, so the cache still counts as
        // requesting and further RequestRallies calls return early.
        if (request.Error == BelsaNex.ClientFramework.Net.Common.Error.CommandBlocked)
        {
            return;
        }

        // Both handlers are detached before the task is dropped, so the cache stops reacting to
        // that task.
        ralliesTask.RequestFailedEvent -= OnRequestFailed;
        ralliesTask.OnRalliesReceived -= OnRalliesReceived;
        ralliesTask = null;
    }

    // Called when a result is parsed from the AllianceRalliesTask.
    private void OnRalliesReceived(List<Player> players)
    {
        Player currentPlayer = Player.GetCurrentPlayer();
        // Without a current player the reply is ignored and the task is kept, because the rebuild
        // compares every result against that player.
        if (ralliesTask == null || currentPlayer == null)
        {
            return;
        }

        ralliesTask.RequestFailedEvent -= OnRequestFailed;
        ralliesTask.OnRalliesReceived -= OnRalliesReceived;
        ralliesTask = null;

        // A null list, which AllianceRalliesTask sends for malformed results, leaves the previous
        // rallies in place and fires no change event.
        if (players == null)
        {
            return;
        }

        if (rallies != null)
        {
            // Clearing in place, rather than replacing the list, keeps the reference handed out by
            // GetRallies valid.
            rallies.Clear();
        }

        // We want to display the true situation room HQ directly rather than having an mirror structure
        // created from the client data model.
        // However, we will stil want to flag the rally as home, in the case of canceling via the map screen
        // where there are no situation room option.
        List<March> pendingJoinMarches = null;
        for (int i = 0, totalPlayerSize = players.Count; i < totalPlayerSize; ++i)
        {
            Player currentPlayerResult = players[i];
            // Players outside this cache's alliance are skipped entirely, their marches included.
            if (currentPlayerResult.allianceUID.GetUniqueId() != allianceUid)
            {
                continue;
            }

            List<March> marches = currentPlayerResult.GetMarches();
            // A player without a home city contributes only marches.
            City homeCity = currentPlayerResult.GetHome();
            if (homeCity != null)
            {
                List<Structure> structures = homeCity.GetStructures();

                for (int j = 0, totalStructureSize = structures.Count; j < totalStructureSize; ++j)
                {
                    var structure = structures[j];
                    // Only a situation room whose countdown ends in the future is a briefing
                    // rally. For example, a start time of 1000 at server time 990 gives a rally,
                    // while a start time of 0 or 990 does not.
                    if (structure.StructureType == StructureType.SituationRoom &&
                        structure.RallyStartTime > 0 && structure.RallyStartTime > TimerManager.GetServerTimeSeconds())
                    {
                        if (currentPlayerResult.UniqueId == currentPlayer.UniqueId)
                        {
                            // If there is a client rally created, we want to use it instead.
                            var playerSituationRoom = currentPlayer.GetHome().GetHighestLevelStructureByBuildingType(StructureType.SituationRoom);
                            // For the current player, the highest-level situation room from the
                            // client's own home city is shared instead of the server copy; the
                            // server structure is used only when none is found.
                            if (playerSituationRoom != null)
                            {
                                AddRallyToList(new Rally(currentPlayerResult.Name, currentPlayerResult.realmUID.GetUniqueId(), playerSituationRoom, null));
                            }
                            else
                            {
                                AddRallyToList(new Rally(currentPlayerResult.Name, currentPlayerResult.realmUID.GetUniqueId(), structure, null));
                            }
                        }
                        else
                        {
                            AddRallyToList(new Rally(currentPlayerResult.Name, currentPlayerResult.realmUID.GetUniqueId(), structure, null));
                        }
                    }
                }
            }

            // Join marches are matched by destination; those whose briefing rally is not yet added
            // are attached after all players are processed.
            for (int j = 0, totalMarchSize = marches.Count; j < totalMarchSize; ++j)
            {
                var march = marches[j];
                if (march.Intent == MarchIntent.Rally)
                {
                    // Likewise, the current player's own rally march from the client model
                    // replaces the server march when one exists.
                    if (currentPlayerResult.UniqueId == currentPlayer.UniqueId)
                    {
                        // If there is a client rally created, we want to use it instead.
                        var rallyMarch = currentPlayer.GetRallyMarch();
                        if (rallyMarch != null)
                        {
                            AddRallyToList(new Rally(currentPlayerResult.Name, currentPlayerResult.realmUID.GetUniqueId(), null, rallyMarch));
                        }
                        else
                        {
                            AddRallyToList(new Rally(currentPlayerResult.Name, currentPlayerResult.realmUID.GetUniqueId(), null, march));
                        }
                    }
                    else
                    {
                        AddRallyToList(new Rally(currentPlayerResult.Name, currentPlayerResult.realmUID.GetUniqueId(), null, march));
                    }
                }
                else if (march.Intent == MarchIntent.JoinRally)
                {
                    // Briefing rallies don't have marches, so we need to keep them
                    // attached to the briefing rally if possible.
                    Rally briefingRally = GetBriefingRally(march.DestinationX, march.DestinationY);
                    // A join march belongs to the briefing rally whose situation room city sits
                    // exactly at the march destination.
                    if (briefingRally != null)
                    {
                        briefingRally.AddJoinMarch(march);
                    }
                    else
                    {
                        // The target's briefing rally may belong to a player later in the list.
                        // For example, with the joiner at index 0 and the rally owner at index 1,
                        // the march waits here until all players are processed.
                        if (pendingJoinMarches == null)
                        {
                            pendingJoinMarches = new List<March>();
                        }
                        pendingJoinMarches.Add(march);
                    }
                }
            }
        }

        if (pendingJoinMarches != null)
        {
            for (int k = 0, totalPendingSize = pendingJoinMarches.Count; k < totalPendingSize; ++k)
            {
                var pendingMarch = pendingJoinMarches[k];
                // Every briefing rally exists by now; a pending march that still finds none at its
                // destination is dropped.
                Rally pendingRally = GetBriefingRally(pendingMarch.DestinationX, pendingMarch.DestinationY);
                if (pendingRally != null)
                {
                    pendingRally.AddJoinMarch(pendingMarch);
                }
            }
        }

        // Listeners get null event args, and the CacheUpdated rally event carries no rally.
        if (OnRalliesChanged != null)
        {
            OnRalliesChanged(this, null);
        }

        PlayerEvents.FireRallyEvent(new RallyEventArgs(RallyEventType.CacheUpdated));
    }

    public Rally GetDeployedRally(long ownerUid)
    {
        // Non-positive ids are rejected with an error log before any search.
        if (ownerUid <= 0)
        {
            LogUtils.LogError("GetBriefingRally() owner uid is invalid: " + ownerUid);
            return null;
        }

        if (rallies == null)
        {
            return null;
        }

        for (int i = 0, totalRallySize = rallies.Count; i < totalRallySize; ++i)
        {
            var currentRally = rallies[i];
            // Only deployed rallies are checked, matched on the owner of their march; the first
            // match wins, and rallies whose march or owner is missing are skipped.
            if (currentRally.GetState() == Rally.RallyState.Deployed)
            {
                var rallyMarch = currentRally.GetMarch();
                if (rallyMarch == null || rallyMarch.GetOwner() == null)
                {
                    continue;
                }

                if (rallyMarch.GetOwner().UniqueId == ownerUid)
                {
                    return currentRally;
                }
            }
        }

        // Rally not found.
        return null;
    }

    /// <summary>
    /// Used during the rebuild to attach join marches. Returns the first briefing rally whose
    /// situation room city is at the given coordinates, or null when none matches or no rallies are
    /// loaded.
    /// </summary>
    public Rally GetBriefingRally(int cityX, int cityY)
    {
        if (rallies == null)
        {
            return null;
        }

        for (int i = 0, totalRallySize = rallies.Count; i < totalRallySize; ++i)
        {
            var currentRally = rallies[i];
            if (currentRally.GetState() == Rally.RallyState.Briefing)
            {
                var situationRoom = currentRally.GetSituationRoom();
                if (situationRoom == null || situationRoom.City == null)
                {
                    continue;
                }

                if (situationRoom.City.X == cityX && situationRoom.City.Y == cityY)
                {
                    return currentRally;
                }
            }
        }

        // Rally not found.
        return null;
    }

    // If we can't find the rally via position, check the owner.
    public Rally GetBriefingRally(long ownerUid)
    {
        if (ownerUid <= 0)
        {
            LogUtils.LogError("GetBriefingRally() owner uid is invalid: " + ownerUid);
            return null;
        }

        if (rallies == null)
        {
            return null;
        }

        for (int i = 0, totalRallySize = rallies.Count; i < totalRallySize; ++i)
        {
            var currentRally = rallies[i];
            if (currentRally.GetState() == Rally.RallyState.Briefing)
            {
                var situationRoom = currentRally.GetSituationRoom();
                if (situationRoom == null || situationRoom.City == null || situationRoom.City.Owner == null)
                {
                    continue;
                }

                // Matches on the situation room city's owner, for callers that know the rally
                // owner rather than the city position; the first briefing match wins.
                if (situationRoom.City.Owner.UniqueId == ownerUid)
                {
                    return currentRally;
                }
            }
        }

        // Rally not found.
        return null;
    }

    private void AddRallyToList(Rally rally)
    {
        if (rallies == null)
        {
            // Created lazily with room for one entry. There is no duplicate check, so adding the
            // same rally twice lists it twice.
            rallies = new List<Rally>(1);
        }

        rallies.Add(rally);
    }

    public void AddCreatedRally(Rally rally)
    {
        // The locally created rally shows up without waiting for the server; the next rebuild
        // clears it along with the rest and re-adds whatever the server reports.
        AddRallyToList(rally);

        if (OnRalliesChanged != null)
        {
            OnRalliesChanged(this, null);
        }

        // Unlike the rebuild's event, this one carries the created rally.
        PlayerEvents.FireRallyEvent(new RallyEventArgs(RallyEventType.Created, rally));
    }

    public void RemoveRally(Rally rally)
    {
        if (rallies == null)
        {
            return;
        }

        // List.Remove drops only the first matching entry. Listeners are notified even when
        // nothing was removed, and no PlayerEvents rally event is fired here.
        rallies.Remove(rally);

        if (OnRalliesChanged != null)
        {
            OnRalliesChanged(this, null);
        }
    }

    public void Clear()
    {
        if (rallies != null)
        {
            // Emptying the list first also empties any reference callers got from GetRallies. No
            // event fires, and a pending request still rebuilds the list when its reply arrives.
            rallies.Clear();
        }
        rallies = null;
    }
}
