/*
 * Grants a location title to another player once the current player's alliance holds a mothership
 * location. Validate needs the location-title permission and a mothership captured by the current
 * player's alliance. The target must not already hold this title or the mothership leader title.
 * CreateNetCommand posts the location, the target and the title subtype to
 * "activate_location_grant". OnExecute changes nothing; after the request returns,
 * OnRequestReceived builds the title from its mold, grants it and writes it onto the cached copy
 * of the target.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using MeltaTro.Utils;

public class AllianceGrantTitleTask : BaseTask {

    private readonly Location location;
    private readonly Player targetPlayer;
    private readonly string titleSubtype;

    public AllianceGrantTitleTask(Location location, Player targetPlayer, string titleSubtype) {
        this.location = location;
        this.targetPlayer = targetPlayer;
        this.titleSubtype = titleSubtype;
    }

    public override bool Validate() {
        Player player = Player.GetCurrentPlayer();
        if (player == null || location == null || targetPlayer == null) { return false; }

        if(!player.HasAlliance() || !player.AllianceRank.HasPermission(Alliance.AllianceLocationTitlePermission)) {
            return false;
        }

        if (targetPlayer.Title != null) {
            if(targetPlayer.Title.Subtype.Equals(titleSubtype)) { return false; }
            string motherLeaderTitle = AllianceUtils.GetMotherShipLeaderTitle();
            // A leader title missing from the config is logged and that check is skipped, so
            // validation carries on with the remaining rules.
            if(motherLeaderTitle == null) {
                LogUtils.LogError("Unable to find mothership leader title in the server config.");
            } else if(targetPlayer.Title.Subtype.Equals(motherLeaderTitle)) {
                return false;
            }
        }

        if (location == null || !location.IsMotherShip()) { return false; }
        // The capture check uses the current player's alliance id, not the target's.
        if(!AllianceUtils.IsMotherShipCapturedBy(location, player.allianceUID.GetUniqueId())) { return false; }

        return true;
    }

    protected override NetCommand CreateNetCommand() {
        HttpPostParamBuilder builder = new HttpPostParamBuilder();
        builder.AddParam("location_uid", location.UniqueId);
        builder.AddParam("target_uid", targetPlayer.UniqueId);
        builder.AddParam("title_subtype", titleSubtype);
        return new NetCommand(CommandInterface.Alliance + "activate_location_grant", builder.ToString());
    }

    protected override bool OnExecute() {
        return true;
    }

    protected override void OnRequestReceived(NetCommandRequest request) {
        base.OnRequestReceived(request);
        // The title comes from the mold registered under the subtype.
        TitleMold titleMold = MoldManager.Get().GetMold<TitleMold>(titleSubtype);
        Title title = (Title) titleMold;
        // The grant is made with the current player's alliance id.
        PlayerUtils.GrantTitle(targetPlayer, title, Player.GetCurrentPlayer().allianceUID.GetUniqueId());
        // The cached player entry is updated too, so lookups through the cache see the same title
        // as the target object.
        PlayerUtils.ModifyCachedPlayer(targetPlayer.UniqueId, delegate (Player cachedPlayer) {
            cachedPlayer.Title = title;
        });
    }
}
