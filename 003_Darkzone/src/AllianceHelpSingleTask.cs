/*
 * Helps one alliance help request, picked by id, with the same eligibility rules and rewards as
 * HelpAll. Validate only checks that the player's alliance has help requests for them. OnExecute
 * looks in the cached requests for the one matching assistId that is not full, not already helped
 * per AlreadyHelpedPredicate and not the player's own. It adds a help record to that request and
 * credits the reward. CreateNetCommand posts the id of the assist object.
 */
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using MeltaTro.Utils;
using UnityEngine;

public class AllianceHelpSingleTask : BaseTask {

    private const string TaskCommand = "help";
    /// <summary>
    /// The request object is passed into the HelpSingle event and supplies the id sent to the
    /// server, while assistId chooses which cached request is helped locally.
    /// </summary>
    private readonly AllianceHelpRequest assist;
    private readonly int assistId;

    public AllianceHelpSingleTask(AllianceHelpRequest assist, int assistId) {
        this.assist = assist;
        this.assistId = assistId;
    }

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
        int totalHelpers = 0;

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
            
            // Every request with another id is skipped, so totalHelpers usually ends at 0 or 1. If
            // several cached requests share the id, each of them is helped.
            if(assistId!=request.Id) {
                continue;
            }

            if (allianceHelp == null) {
                allianceHelp = CreateHelp();
            }

            request.helpers.Add(allianceHelp);
            totalHelpers++;
        }

        // With one request helped and a help quantity of 10, 10 currency is added and the counter
        // rises by 1. With none helped, there is no reward and no event.
        if (totalHelpers > 0) {
            string helpCurrency = AllianceUtils.GetHelpCurrency();
            player.CurrencySet.Add(helpCurrency, AllianceUtils.GetHelpCurrencyQuantity() * totalHelpers);
            player.AdjustCounter("alliance_members_helped", totalHelpers);
            PlayerEvents.FireAllianceEvent(new AllianceSingleHelpRequestEventArgs(alliance, AllianceEventType.HelpSingle
                , assist, totalHelpers));
        }

        return true;
    }

    protected override NetCommand CreateNetCommand() {
        HttpPostParamBuilder builder = new HttpPostParamBuilder();
        builder.AddParam("alliance_help_request_id", assist.Id);
        return new NetCommand(CommandInterface.Alliance + TaskCommand, builder.ToString());
    }

    /// <summary>
    /// Builds the help record from the mold with the current player's id, read here rather than
    /// passed in.
    /// </summary>
    private AllianceHelp CreateHelp() {
        Player player = Player.GetCurrentPlayer();
        AllianceHelpMold help = new AllianceHelpMold() {
            player = player.UniqueId
        };
        return (AllianceHelp) help;
    }

}
