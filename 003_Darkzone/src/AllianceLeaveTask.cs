/*
 * Removes the current player from their alliance. Validate allows leaving when the player is the
 * only cached member, or when there are other members and the player has the "leave" permission.
 * OnExecute changes nothing, and CreateNetCommand posts to "leave" with no parameters. Once the
 * request returns, OnRequestReceived removes the player from the cached member list and lowers the
 * cached member count. It then exits the alliance, sends analytics and fires Leave.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Analytics;
using MeltaTro.Data;
using MeltaTro.Utils;

public class AllianceLeaveTask : BaseTask {

    private long allianceUID;
    public AllianceLeaveTask() {}

    public override bool Validate() {
        Player currentPlayer = Player.GetCurrentPlayer();
        if(currentPlayer == null || !currentPlayer.allianceUID.HasUniqueId()) { return false; }
        GameSession gameSession = GameSession.GetCurrentSession();
        if(gameSession == null) { return false; }
        AllianceContainer allianceContainer = gameSession.GetAllianceSystemCache().GetContainer(currentPlayer.allianceUID.GetUniqueId());
        // Counts the cached members: with 1 member the player may leave without the permission,
        // with 2 or more the permission is needed, and 0 refuses.
        int memberCount = allianceContainer.LookupMembers().Count;
        if(memberCount > 1 && Alliance.CheckPermission(currentPlayer, "leave")) { return true; }
        if(memberCount == 1) { return true; }
        return false;
    }

    protected override bool OnExecute() {
        Player currentPlayer = Player.GetCurrentPlayer();
        if(currentPlayer == null) { return false; }
        return true;
    }

    protected override NetCommand CreateNetCommand() {
        return new NetCommand(CommandInterface.Alliance + "leave"){RecoverableSyncError = true};
    }

    protected override void OnRequestReceived(NetCommandRequest request) {
        Player player = Player.GetCurrentPlayer();
        if(player == null) { return; }

        GameSession gameSession = GameSession.GetCurrentSession();
        if (gameSession == null) {
            return;
        }

        // The container is fetched while the player still carries the alliance id, before
        // ExitAlliance runs.
        AllianceContainer container = gameSession.GetAllianceSystemCache().GetContainer(player.allianceUID.GetUniqueId());
        if (container != null) {
            if (container.HasMembersCached()) {
                var siblings = container.LookupMembers();
                siblings.RemoveAll(member => member.UniqueId == player.UniqueId);
            }
            if (container.HasAllianceCached()) {
                container.LookupAlliance().NetworkMemberCount--;
            }
        }

        // The id is kept before ExitAlliance runs so that analytics receives the alliance that was
        // left.
        allianceUID = player.allianceUID.GetUniqueId();
        player.ExitAlliance();

        AnalyticsEventsManager.Get().SendAllianceLeave(allianceUID);

        PlayerEvents.FireAllianceEvent(new AllianceEventArgs(player.NetworkAlliance, AllianceEventType.Leave));
    }
}
