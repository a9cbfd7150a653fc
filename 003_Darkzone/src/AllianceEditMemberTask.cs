/*
 * Changes another alliance member's standing by posting the action's command name and the target's
 * id to the alliance interface; the actions are demote, promote, kick or hand over leadership. The
 * constructor refuses a target outside the current player's alliance. Validate repeats that check
 * and adds rank, permission and title-lock rules. OnExecute changes nothing locally. Local state
 * changes only in OnRequestReceived: the target's rank is stepped, or the kick and leader paths
 * edit the cached alliance container, the player cache and titles. Each path then fires one
 * alliance event.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using MeltaTro.Utils;
using Scripts.UI.Wonder;

public class AllianceEditMemberTask : BaseTask {
    
    private readonly AllianceMemberActionType actionType;
    private readonly Player target;

    public AllianceEditMemberTask(AllianceMemberActionType actionType, Player target) {
        this.actionType = actionType;
        this.target = target;
        // A target in another alliance, or in none, throws here, so a constructed task starts with
        // both players in the same alliance.
        if (!ValidateAllianceUID()) {
            throw new ArgumentException("Current Player and target [" + target.Name + "] should be in the same alliance.");
        }
    }
    
    /// <summary>
    /// Maps the action to the command suffix used both for the permission check in Validate and for
    /// the request path; for example, AssignLeader gives "change_leader". An unmapped enum value
    /// throws.
    /// </summary>
    public string GetCommandString() {
        if(actionType == AllianceMemberActionType.Demote) { return "demote"; }
        if(actionType == AllianceMemberActionType.Promote) { return "promote"; }
        if(actionType == AllianceMemberActionType.Kick) { return "kick"; }
        if(actionType == AllianceMemberActionType.AssignLeader) { return "change_leader"; }
        throw new ArgumentException("actionType [" + actionType + "] was not recognised");
    }

    protected override bool OnExecute() {
        return true;
    }

    public override bool Validate() {
        Player currentPlayer = Player.GetCurrentPlayer();
        if(currentPlayer == null || target == null || currentPlayer == target) { return false; }

        if (!ValidateAllianceUID()) {
            return false;
        }

        // The target must sit strictly below the current player: with the current player at
        // position 4, a target at 4 or higher is rejected and a target at 3 passes.
        if(target.AllianceRank.Position >= currentPlayer.AllianceRank.Position) { return false; }
        if(!Alliance.CheckPermission(currentPlayer, GetCommandString())) { return false; }
        if (actionType == AllianceMemberActionType.Promote) {
            AllianceRank promoteRank = AllianceRank.Promote(target.AllianceRank);
            // Promotion may not lift the target to the current player's position or above:
            // promoting a position-3 target to 4 under a position-4 player fails. A null result
            // means there is no higher rank.
            if(promoteRank == null || promoteRank.Position >= currentPlayer.AllianceRank.Position) { return false; }
        } else if (actionType == AllianceMemberActionType.Demote) {
            AllianceRank demoteRank = AllianceRank.Demote(target.AllianceRank);
            if(demoteRank == null) {
                return false;
            }
        } else if (actionType == AllianceMemberActionType.AssignLeader) {
            // Cutoff for the title lock: with server time 10000 and a lock time of 3600 the cutoff
            // is 6400. A title granted at 7000 is then still locked, and it blocks the handover
            // whether the current player or the target holds it.
            long time = TimerManager.GetServerTimeSeconds() - WonderUtils.GetTitleLockTime();
            if (currentPlayer.Title != null && currentPlayer.Title.GrantedTime > time) {
                return false;
            }
            if(target.Title != null && target.Title.GrantedTime > time) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Compares the target's alliance id with the current player's; a target without an alliance
    /// fails before the ids are read.
    /// </summary>
    private bool ValidateAllianceUID() {
        Player currentPlayer = Player.GetCurrentPlayer();
        if (!target.HasAlliance() || target.allianceUID.GetUniqueId() != currentPlayer.allianceUID.GetUniqueId()) {
            return false;
        }

        return true;
    }

    protected override NetCommand CreateNetCommand() {
        HttpPostParamBuilder builder = new HttpPostParamBuilder();
        builder.AddParam("target_uid", target.UniqueId);
        // The path is the alliance interface plus the action's command name, and the target's id
        // is the only parameter.
        return new NetCommand(CommandInterface.Alliance + GetCommandString(), builder.ToString()){RecoverableSyncError = true};
    }

    protected override void OnRequestReceived(NetCommandRequest request) {
        base.OnRequestReceived(request);
        Player player = Player.GetCurrentPlayer();
        // Demote and Promote recompute the new rank from the target's current rank, the same step
        // Validate checked before the request was sent.
        switch (actionType) {
            case AllianceMemberActionType.Demote:
                target.AllianceRank = AllianceRank.Demote(target.AllianceRank);
                PlayerEvents.FireAllianceEvent(new AllianceMemberEventArgs(player.NetworkAlliance, AllianceEventType.MemberDemote, target));
                break;
            case AllianceMemberActionType.Promote:
                target.AllianceRank = AllianceRank.Promote(target.AllianceRank);
                PlayerEvents.FireAllianceEvent(new AllianceMemberEventArgs(player.NetworkAlliance, AllianceEventType.MemberPromote, target));
                break;
            case AllianceMemberActionType.Kick:
                ExecuteKick();
                break;
            case AllianceMemberActionType.AssignLeader:
                ExecuteAssignLeader(player);
                break;
        }
    }

    /// <summary>
    /// The container is keyed by the current player's alliance id, which the constructor matched to
    /// the target's. The target is removed from the cached member list by id and dropped from the
    /// session's player cache, so neither cache still lists the kicked player.
    /// </summary>
    private void ExecuteKick() {
        AllianceContainer allianceContainer = GetAllianceContainer();
        target.ExitAlliance();
        List<Player> allianceMembers = allianceContainer.LookupMembers();
        allianceMembers.RemoveAll(removePlayer => removePlayer.UniqueId == target.UniqueId);
        GameSession gameSession = GameSession.GetCurrentSession();
        gameSession.GetPlayerCache().RemoveFromCache(target.UniqueId);

        PlayerEvents.FireAllianceEvent(new AllianceMemberEventArgs(allianceContainer.LookupAlliance(), AllianceEventType.MemberKicked, target));
    }

    /// <summary>
    /// The mothership leader title moves with leadership: if the current player holds it, it is
    /// reassigned to the target and cleared from the current player. Any other title stays where it
    /// is.
    /// </summary>
    private void ExecuteAssignLeader(Player player) {
        string motherLeaderTitle = AllianceUtils.GetMotherShipLeaderTitle();

        if(player.Title != null && player.Title.Subtype.Equals(motherLeaderTitle)) {
            target.Title = player.Title;
            player.Title = null;
        }
        AllianceContainer allianceContainer = GetAllianceContainer();
        PlayerEvents.FireAllianceEvent(new AllianceMemberEventArgs(allianceContainer.LookupAlliance(), AllianceEventType.MemberMakeLeader, target));
    }

    private AllianceContainer GetAllianceContainer() {
        GameSession gameSession = GameSession.GetCurrentSession();
        Player player = Player.GetCurrentPlayer();
        return gameSession.GetAllianceSystemCache().GetContainer(player.allianceUID.GetUniqueId());
    }
}
