/*
 * Helps, in one go, every open alliance help request the current player can still help. Validate
 * needs an alliance with help requests for the player. OnExecute adds one help record for the
 * player to each eligible request, credits the help currency and the counter per request helped,
 * and fires HelpAll. CreateNetCommand posts "help_all" with no parameters.
 */
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using MeltaTro.Utils;
using UnityEngine;

public class AllianceHelpAllTask : BaseTask {
    private const string TaskCommand = "help_all";

    public AllianceHelpAllTask() {}

    public override bool Validate() {
        Player player = Player.GetCurrentPlayer();
        if (player == null || !player.HasAlliance()) { return false; }
        Alliance alliance = player.NetworkAlliance;
        if (alliance == null) {
            return false;
        }

        if (!alliance.HasHelpRequests(player)) {
            return false;
        }
        return true;
    }

    protected override bool OnExecute() {
        Player player = Player.GetCurrentPlayer();
        if (player == null) { return false; }

        Alliance alliance = player.NetworkAlliance;
        List<AllianceHelpRequest> requests = alliance.helpRequests;
        AllianceHelp allianceHelp = null;
        long totalHelpers = 0;

        // A request is skipped when it has reached its helper limit, when any helper matches
        // AlreadyHelpedPredicate, or when it belongs to the current player.
        for (int i = 0; i < requests.Count; i++) {
            AllianceHelpRequest request = requests[i];
            if(request.helpers.Count >= request.Limit) {
                continue;
            }

            if(request.helpers.Exists(AllianceHelpRequest.AlreadyHelpedPredicate)) {
                continue;
            }

            if (request.Player == player.UniqueId) {
                continue;
            }

            // One AllianceHelp instance is created lazily and added to every matched request, so
            // none is made when nothing qualifies.
            if (allianceHelp == null) {
                allianceHelp = CreateHelp(player);
            }

            request.helpers.Add(allianceHelp);
            totalHelpers++;
        }

        // Rewards scale with the count: with a help quantity of 10 and 3 requests helped, 30 of
        // the help currency is added and the counter rises by 3. With 0 helped, nothing is
        // credited and no event fires.
        if (totalHelpers > 0) {
            string helpCurrency = AllianceUtils.GetHelpCurrency();
            player.CurrencySet.Add(helpCurrency, AllianceUtils.GetHelpCurrencyQuantity() * totalHelpers);
            player.AdjustCounter("alliance_members_helped", totalHelpers);
            PlayerEvents.FireAllianceEvent(new AllianceNumberEventArgs(alliance, AllianceEventType.HelpAll, totalHelpers));
        }
        return true;
    }

    protected override NetCommand CreateNetCommand() {
        HttpPostParamBuilder builder = new HttpPostParamBuilder();
        return new NetCommand(CommandInterface.Alliance + TaskCommand, builder.ToString());
    }

    /// <summary>
    /// Builds the help record from the mold, carrying only the helper's id.
    /// </summary>
    private AllianceHelp CreateHelp(Player player) {
        AllianceHelpMold help = new AllianceHelpMold() {
            player = player.UniqueId
        };
        return (AllianceHelp) help;
    }

}
