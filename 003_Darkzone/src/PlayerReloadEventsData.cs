/*
 * Reloads the current player's challenge data from the server. The request asks the player load
 * command for only the challenge_contrib and _challenges fields. The reply replaces the player's
 * contribution list and challenge state. OnExecute does no local work, so every change happens
 * when the reply arrives.
 */
using MeltaTro.Data;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using LitJson;

public class PlayerReloadEventsData : BaseTask
{
    public PlayerReloadEventsData()
    {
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
        HttpPostParamBuilder nvc = new HttpPostParamBuilder();
        // The same key is added twice, once for each requested field.
        nvc.AddParam("fields[]", "challenge_contrib");
        nvc.AddParam("fields[]", "_challenges");
        return new NetCommand(CommandInterface.Player + "load", nvc.ToString());
    }

    protected override bool OnExecute()
    {
        return true;
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        base.OnRequestReceived(request);
        Player player = Player.GetCurrentPlayer();
        // The player may be gone by the time the reply arrives, so the check from Validate is
        // repeated.
        if (player == null)
        {
            return; // Invalid state
        }

        JsonData jsonData = JsonPath.ResultPath.Get(request.JsonData);

        // Challenges
        PlayerChallengesMold challengesMold = null;
        ChallengeContribMold[] challengeContribMold = null;

        JsonData challengesData = jsonData.Get("_challenges");
        if (challengesData != null && challengesData.IsObject)
        {
            challengesMold = JsonDataExtensions.ParseBaseObject<PlayerChallengesMold>(challengesData);
        }

        JsonData challengeContribDatas = jsonData.Get("challenge_contrib");
        if (challengeContribDatas != null && challengeContribDatas.IsArray)
        {
            challengeContribMold = JsonDataExtensions.ParseBaseObjectArray<ChallengeContribMold>(challengeContribDatas);
            // The list is cleared and refilled only when the reply holds an array; otherwise the
            // existing contributions are kept.
            player.challengeContrib.Clear();
            GameData.CopyArrayToList(challengeContribMold, player.challengeContrib);
        }
        // This runs even when _challenges was missing or was not an object, in which case
        // challengesMold is still null here.
        player.SetChallenges((PlayerChallenges)challengesMold);
    }
}
