/*
 * Fetches a challenge leaderboard for the player's realm and publishes it through
 * EventTopListAvailable. The request carries the challenge uid and the current player's realm uid.
 * The reply's position and results array become either an alliance list or a player list,
 * depending on whether the challenge requires an alliance.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using LitJson;
using MeltaTro.Data;

public class ChallengeFetchRankingTask : BaseFetchRankingsTask {
    private Challenge challenge;

    private long challengeIndex;

    public ChallengeFetchRankingTask(Challenge challenge, long challengeIndex) {
        this.challenge = challenge;
        this.challengeIndex = challengeIndex;
    }

    public event EventHandler EventTopListAvailable;

    protected override NetCommand CreateNetCommand() {
        HttpPostParamBuilder postParam = new HttpPostParamBuilder();
        string interfaceString = CommandInterface.Challenge;
        long myRealmId = Player.GetCurrentPlayer().realmUID.GetUniqueId();
        postParam.AddParam("challenge_uid", challengeIndex);
        postParam.AddParam("realm_uid", myRealmId);

        NetCommand command = new NetCommand(interfaceString + taskCommand, postParam.ToString());
        return command;
    }

    protected override void OnRequestReceived(NetCommandRequest request) {
        JsonData jsonData = request.JsonData;
        jsonData = jsonData.Get("data");
        // Position is read before jsonData is reassigned to the results node. If results is
        // missing or is not an array, no event is raised.
        int position = jsonData.Get("position").GetInt(false);
        jsonData = jsonData.Get("results");
        if (jsonData == null || !jsonData.IsArray) {
            return;
        }

        if (challenge.RequireAlliance) {
            List<Alliance> topList = TaskExtensions.GetList<Alliance, AllianceMold>(this, jsonData);
            // Raised through MessageQueue and tagged AlliancePower or PlayerPower to match the
            // type of list.
            MessageQueue.Invoke(EventTopListAvailable, this,
                new LeaderboardEventArgs(this, RealmTopListType.AlliancePower, position, topList));
        } else {
            List<Player> topList = TaskExtensions.GetList<Player, PlayerMold>(this, jsonData);
            MessageQueue.Invoke(EventTopListAvailable, this,
                new LeaderboardEventArgs(this, RealmTopListType.PlayerPower, position, topList));
        }
    }
}
