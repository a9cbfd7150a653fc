/*
 * Invites a player into an alliance. The static Validate reports why an invite would fail as a
 * ValidationResult, and the instance Validate accepts only Success. OnExecute records the invite
 * on the alliance locally, and CreateNetCommand posts the target's id to "invite".
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using MeltaTro.Utils;

public class AllianceInviteTask : BaseTask {
    
    private readonly Player target;
    private readonly Alliance alliance;

    public AllianceInviteTask(Player target, Alliance alliance) {
        this.target = target;
        this.alliance = alliance;
    }

    protected override bool OnExecute() {
        Player player = Player.GetCurrentPlayer();
        alliance.AddInvite(AllianceInvite.Create(target, player));
        return true;
    }

    public override bool Validate() {
        return Validate(target, alliance) == ValidationResult.Success;
    }

    protected override NetCommand CreateNetCommand() {
        HttpPostParamBuilder builder = new HttpPostParamBuilder();
        builder.AddParam("target_uid", target.UniqueId);
        return new NetCommand(CommandInterface.Alliance + "invite", builder.ToString()){RecoverableSyncError = true};
    }
    
    /// <summary>
    /// Failure reasons, each returned by the static Validate for exactly one check.
    /// </summary>
    public enum ValidationResult {
        Success,
        InvalidSourcePlayer,
        InvalidTargetPlayer,
        InvalidAlliance,
        LacksInvitePermission,
        AlreadyInvited,
        AlreadyInvitedDeclined,
        AllianceClosed,
        MaxInvites,
        OtherRegion
    }

    /// <summary>
    /// Checks run in a fixed order and the first failure is returned. For example, a closed
    /// alliance reports AllianceClosed even when the invite limit is also reached.
    /// </summary>
    public static ValidationResult Validate(Player target, Alliance alliance, bool checkDeclinedInvite = true) {
        Player currentPlayer = Player.GetCurrentPlayer();
        if(currentPlayer == null) {
            return ValidationResult.InvalidSourcePlayer;
        }
        if(target == null) {
            return ValidationResult.InvalidTargetPlayer;
        }
        if(alliance == null) {
            return ValidationResult.InvalidAlliance;
        }
        if(alliance.Status == AllianceStatus.Closed) {
            return ValidationResult.AllianceClosed;
        }
        // The target's home realm must equal the alliance's realm.
        if(alliance.RealmUid != target.HomeRealm) {
            return ValidationResult.OtherRegion;
        }
        // The limit counts every entry in the alliance's invites list.
        if(alliance.invites.Count >= AllianceUtils.GetAllianceInviteLimit()) {
            return ValidationResult.MaxInvites;
        }
        if(!Alliance.CheckPermission(currentPlayer, "invite")) {
            return ValidationResult.LacksInvitePermission;
        }
        AllianceInvite allianceInvite = alliance.GetInvite(target);
        if(allianceInvite != null) {
            // A declined invite blocks a new one only when checkDeclinedInvite is true. With it
            // false, a declined invite falls through and the result is Success, while a pending
            // invite still gives AlreadyInvited.
            if(checkDeclinedInvite && allianceInvite.IsDeclined()) {
                return ValidationResult.AlreadyInvitedDeclined;
            }
            if(!allianceInvite.IsDeclined()) {
                return ValidationResult.AlreadyInvited;
            }
        }
        return ValidationResult.Success;
    }
}
