/*
 * Fetches another player's profile by uid and reports it. If the player is in the same alliance as
 * the current player and the lookup was not forced, the cached alliance member entry is replaced
 * with the fresh copy. An alliance-member update event fires in that case. Otherwise a plain
 * player update event fires. PlayerReceived is raised in both cases, with the received player as
 * sender.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using LitJson;
using MeltaTro.Data;
using System;

public class PlayerLookupTask : BaseTask
{
    private long lookupUid;
    private bool forcePlayerLookup;
    public EventHandler PlayerReceived;

    public PlayerLookupTask(long lookupUid) 
    {
        this.lookupUid = lookupUid;
        // By default a same-alliance target is treated as an alliance member.
        forcePlayerLookup = false;
    }

    public PlayerLookupTask(long lookupUid, bool forcePlayerLookup) {
        this.lookupUid = lookupUid;
        this.forcePlayerLookup = forcePlayerLookup;
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
			return false;
		}

        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        postParams.AddParam("lookup_uid", lookupUid);

        return new NetCommand(CommandInterface.Player + "lookup", postParams.ToString());
    }

    protected override bool OnExecute()
    {
        return true;
    }
    
    protected override void OnRequestReceived(NetCommandRequest request)
    {
        base.OnRequestReceived(request);

        JsonData json = JsonPath.ResultPath.Get(request.JsonData);
        Player me = Player.GetCurrentPlayer();
        // With no current player, nothing is parsed and no event fires.
        if (me == null) {
            return;
        }

        // The result object is parsed through the mold manager and cast to a Player.
        var receivedPlayer = (Player)json.ParseBaseObject<PlayerMold>(MoldManager.Get());
        if (IsAllianceMemberRequest(me, receivedPlayer))
        {
            UpdateStoredAllianceMember(me, receivedPlayer);

            PlayerEvents.FirePlayerUpdateEvent(new PlayerUpdateEventArgs(receivedPlayer, PlayerUpdateEventType.AllianceMemberRequest));
        }
        else
        {
            PlayerEvents.FirePlayerUpdateEvent(new PlayerUpdateEventArgs(receivedPlayer, PlayerUpdateEventType.PlayerRequest));
        }

        // The received player is passed as the sender, not in the event args.
        MessageQueue.Invoke(PlayerReceived, receivedPlayer);
    }

    private bool IsAllianceMemberRequest(Player player, Player receivedPlayer) {
        // Every condition must hold. Forcing the lookup, or either player lacking an alliance id,
        // turns this into a plain player request.
        return !forcePlayerLookup 
            && player.allianceUID.HasUniqueId() 
            && receivedPlayer.allianceUID.HasUniqueId() 
            && player.allianceUID.GetUniqueId() == receivedPlayer.allianceUID.GetUniqueId();    
    }

    private void UpdateStoredAllianceMember(Player player, Player receivedPlayer) {
        GameSession session = GameSession.GetCurrentSession();
        if (session == null) {
            return;
        }

        AllianceSystemCache cache = session.GetAllianceSystemCache();
        if (cache == null) {
            return;
        }

        AllianceContainer container = cache.GetContainer(player.allianceUID.GetUniqueId());
        // Members are updated only if the container already has them cached. Otherwise nothing is
        // loaded or changed.
        if (container.HasMembersCached()) {
            var members = container.LookupMembers();
            for (var i=0; i<members.Count; i++) {
                var member = members[i];
                if (receivedPlayer.UniqueId == member.UniqueId) {
                    // The cached entry is swapped in place by index. The loop stops at the first
                    // match.
                    members[i] = receivedPlayer;
                    break;
                }
            }
        }
     }
}
