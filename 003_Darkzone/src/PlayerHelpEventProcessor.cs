/*
 * Records a reply to an alliance help request: it finds the request by id in the current player's
 * alliance, adds the helper's uid and name to that request's helpers, and raises a
 * HelpResponseReceived alliance event. When the request belongs to the current player, it first
 * searches the timer manager's timers for the boostable whose help request id matches and applies
 * the help to it. Replies for unknown requests, or arriving with no player or alliance, are
 * ignored.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Net;
using BelsaNex.ClientUnity.Net.Notifications;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Net.Event;

public class PlayerHelpEventProcessor : INetEventProcessor
{
    public void HandleEvent(object sender, AbstractNetworkEvent networkEvent)
    {
        NetworkPlayerHelpEvent helpAnswerEvent = networkEvent as NetworkPlayerHelpEvent;

        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }

        Alliance alliance = player.NetworkAlliance;
        if (alliance == null)
        {
            return;
        }

        // Find returns the first request with the id or null, and null ends the handler with no
        // helper added and no event raised.
        AllianceHelpRequest helpRequest = alliance.helpRequests.Find(request => request.Id == helpAnswerEvent.HelpRequestID);

        if (helpRequest != null)
        {
            AllianceHelpMold helper = new AllianceHelpMold();
            helper.player = helpAnswerEvent.PlayerUID;
            helper.playerName = helpAnswerEvent.PlayerName;

            helpRequest.helpers.Add((AllianceHelp)helper);
            // Only the owner of the request gets a timer sped up; both branches raise the same
            // event.
            if (helpRequest.Player == player.UniqueId)
            {
                UpdatePlayerTimer(player, helpRequest);

                PlayerEvents.FireAllianceEvent(new AlliancePlayerHelpRequestEventArgs(
                    alliance, AllianceEventType.HelpResponseReceived, helpRequest,
                    helpAnswerEvent.PlayerUID, helpAnswerEvent.PlayerName, helpAnswerEvent.HelpPlayerUid));
            }
            else
            {
                PlayerEvents.FireAllianceEvent(new AlliancePlayerHelpRequestEventArgs(
                    alliance, AllianceEventType.HelpResponseReceived, helpRequest,
                    helpAnswerEvent.PlayerUID, helpAnswerEvent.PlayerName, helpAnswerEvent.HelpPlayerUid));
            }
        }
    }

    /// <summary>
    /// Stops at the first boostable whose help request id matches, so the help is applied once; if
    /// none matches, a warning is logged and nothing else changes.
    /// </summary>
    private void UpdatePlayerTimer(Player player, AllianceHelpRequest targetRequest)
    {
        var timerManager = BelsaNex.ClientFramework.Time.TimerManager.Instance();
        if (timerManager == null)
        {
            return;
        }

        var timers = timerManager.GetTimers();

        foreach (var timer in timers)
        {
            IBoost boostable = GameTimer.GetBoostable(timer);
            if (boostable == null)
            {
                continue;
            }

            if (boostable.HelpRequestId == targetRequest.Id)
            {
                boostable.ApplyHelp();
                return;
            }
        }
        LogUtils.LogWarning("Unable to find timer with help request id: " + targetRequest.Id);
    }
}
