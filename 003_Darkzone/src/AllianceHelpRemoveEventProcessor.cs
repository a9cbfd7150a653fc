/*
 * Removes a withdrawn help request from the current player's alliance and raises a HelpRemove
 * alliance event that carries the request id; it stops silently when there is no current player or
 * alliance.
 */
using BelsaNex.ClientUnity.Net;
using BelsaNex.ClientUnity.Net.Event;
using BelsaNex.ClientUnity.Net.Notifications;

public class AllianceHelpRemoveEventProcessor : INetEventProcessor
{
    public void HandleEvent(object sender, AbstractNetworkEvent networkEvent)
    {
        NetworkAllianceHelpRemoveEvent helpEvent = networkEvent as NetworkAllianceHelpRemoveEvent;
        
        MeltaTro.Data.Player player = MeltaTro.Data.Player.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }

        MeltaTro.Data.Alliance alliance = player.NetworkAlliance;
        if (alliance == null)
        {
            return;
        }

        // RemoveAll drops every entry with this id, so duplicates are all cleared and an unknown
        // id removes nothing, but the event below still fires.
        alliance.helpRequests.RemoveAll(findRequest => helpEvent.HelpRequestID == findRequest.Id);
        PlayerEvents.FireAllianceEvent(new AllianceNumberEventArgs(alliance, AllianceEventType.HelpRemove, helpEvent.HelpRequestID));
    }
}
