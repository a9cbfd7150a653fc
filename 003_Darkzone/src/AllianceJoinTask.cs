/*
 * Joins the current player to an alliance. The static Validation returns the first failing
 * ValidationResult, and Validate accepts only Success. OnExecute changes nothing, and
 * CreateNetCommand posts the alliance id to "join". When the request returns, OnRequestReceived
 * parses the alliance from the response and joins the player to it. It also refreshes the cached
 * container and member list, counts the join, sends analytics and fires the Join event.
 */
using BelsaNex.ClientFramework.Net.Command;
using LitJson;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Analytics;
using MeltaTro.Data;
using MeltaTro.Utils;

public class AllianceJoinTask : BaseTask {
    
    private readonly Alliance alliance;

    public AllianceJoinTask(Alliance alliance) {
        this.alliance = alliance;
    }

    public override bool Validate() {
        return Validate(alliance);
    }

    public static bool Validate(Alliance alliance) {
        ValidationResult validationResult = Validation(alliance);
        return validationResult == ValidationResult.Success;
    }

    public static ValidationResult Validation(Alliance alliance) {
        Player currentPlayer = Player.GetCurrentPlayer();
        if (currentPlayer == null || currentPlayer.HasAlliance()) { return ValidationResult.CurrentPlayerInvalid; }
        if (alliance == null || !alliance.GetUniqueIdObject().HasUniqueId()) { return ValidationResult.AllianceInvalid; }
        if(alliance.Status == AllianceStatus.Closed) { return ValidationResult.AllianceClosed; }
        // An invite-only alliance can be joined only while the alliance's InvitedPlayer flag is
        // set.
        if(alliance.Status == AllianceStatus.InviteOnly && !alliance.InvitedPlayer) { return ValidationResult.NotInvited; }
        // A maximum of 0 or less means no member cap. With a maximum of 50 and 50 members the join
        // is refused, while a maximum of 0 never blocks.
        if(alliance.NetworkMaxMemberCount > 0 && alliance.NetworkMemberCount >= alliance.NetworkMaxMemberCount) { return ValidationResult.MaxMembers; }
        if(alliance.RealmUid != currentPlayer.HomeRealm) { return ValidationResult.OtherRegion; }
        return ValidationResult.Success;
    }

    protected override bool OnExecute() {
        return true;
    }

    protected override NetCommand CreateNetCommand() {
        HttpPostParamBuilder builder = new HttpPostParamBuilder();
        builder.AddParam("alliance_uid", alliance.GetUniqueIdObject().GetUniqueId());
        return new NetCommand(CommandInterface.Alliance + "join", builder.ToString());
    }
    
    protected override void OnRequestReceived(NetCommandRequest request) {
        Player player = Player.GetCurrentPlayer();
        if(player == null) { return; }

        LitJson.JsonData json = request.JsonData;

        // The response must carry data.alliance; if either level is missing, nothing changes and
        // no event fires.
        LitJson.JsonData allianceData = json.Get("data");
        if (allianceData != null) {
            LitJson.JsonData allianceDetails = allianceData.Get("alliance");
            if(allianceDetails != null) {
                Counter counter = player.GetCounter(Counter.AlliancesJoined);
                ++counter;
                
                // From here on the code uses the alliance built from the response, not the one
                // passed to the constructor.
                AllianceMold allianceMold = allianceDetails.ParseBaseObject<AllianceMold>(MoldManager.Get());
                Alliance createdAlliance = (Alliance)allianceMold;
                player.JoinAlliance(createdAlliance);
                // Any pending invite for the player is dropped from the new alliance object.
                createdAlliance.RemoveInvite(player);

                long networkAllianceUID = createdAlliance.GetUniqueIdObject().GetUniqueId();
                AllianceContainer allianceContainer = AllianceUtils.GetAllianceContainer(networkAllianceUID);
                // A missing container is skipped rather than used.
                if (allianceContainer != null) { allianceContainer.SetAlliance(createdAlliance); }
                // The player is appended only when the member list is already cached; an uncached
                // list is not created here.
                if (allianceContainer != null && allianceContainer.HasMembersCached()) {
                    var members = allianceContainer.LookupMembers();
                    members.Add(player);
                }

                AnalyticsEventsManager.Get().SendAllianceJoin(networkAllianceUID);
                // The flag is cleared on the alliance passed to the constructor, the one
                // Validation read.
                alliance.InvitedPlayer = false;
                PlayerEvents.FireAllianceEvent(new AllianceEventArgs(createdAlliance, AllianceEventType.Join));
            }
        }
    }

    public enum ValidationResult {
        Success,
        CurrentPlayerInvalid,
        AllianceInvalid,
        AllianceClosed,
        NotInvited,
        MaxMembers,
        OtherRegion
    }
}
