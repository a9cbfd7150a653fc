/*
 * Reloads the current player's challenge state with one load request for two fields. When the
 * reply arrives, the contributions list is rebuilt and the challenges object is replaced. No local
 * change happens before the server answers.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using LitJson;
using MeltaTro.Data;

public class PlayerReloadChallengesTask : BaseTask
{
    public PlayerReloadChallengesTask()
    {

    }

    public override bool Validate()
    {
        //Check basic task protection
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
        // The same fields[] key is added twice so that both fields are requested in one call.
        postParams.AddParam("fields[]", "challenge_contrib");
        postParams.AddParam("fields[]", "_challenges");
        return new NetCommand(CommandInterface.Player + "load", postParams.ToString());
    }

    protected override bool OnExecute()
    {
        return true;
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        base.OnRequestReceived(request);

        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }

        MoldManager moldManager = MoldManager.Get();

        // Both fields are read from the standard result path of the reply.
        JsonData jsonData = JsonPath.ResultPath.Get(request.JsonData);

        //Challenges
        PlayerChallengesMold playerChallengesMold = null;
        JsonData playerChallengesJson = jsonData.Get("_challenges");
        // If _challenges is absent or is not an object, the mold stays null.
        if (playerChallengesJson != null && playerChallengesJson.IsObject)
        {
            playerChallengesMold = playerChallengesJson.ParseBaseObject<PlayerChallengesMold>(moldManager);
        }

        //Challenge Contributions
        ChallengeContribMold[] challengeContribMolds = null;
        JsonData challengeContribJson = jsonData.Get("challenge_contrib");
        if (challengeContribJson != null && challengeContribJson.IsArray)
        {
            challengeContribMolds = challengeContribJson.ParseBaseObjectArray<ChallengeContribMold>(moldManager);

            // The list is cleared and refilled only when a contributions array came back.
            // Otherwise the existing contributions are kept.
            player.challengeContrib.Clear();
            GameData.CopyArrayToList(challengeContribMolds, player.challengeContrib);
        }

        // This always runs, so a reply without a valid _challenges object passes null to
        // SetChallenges.
        player.SetChallenges((PlayerChallenges)playerChallengesMold);
    }
}
