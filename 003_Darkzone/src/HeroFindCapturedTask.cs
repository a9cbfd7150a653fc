/*
 * Asks the server where the player's captured hero is held and stores the answer. Validate lets it
 * run only while the hero's location is Captured. OnExecute changes nothing locally, so the
 * player's state changes only when OnRequestReceived parses the result.
 */
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using LitJson;
using MeltaTro.Data;

/// <summary>
/// Asks the server where the player's captured hero is held; the answer replaces the player's
/// list of enemy cities holding the hero.
/// </summary>
public class HeroFindCapturedTask : BaseTask
{
    protected const string taskCommand = "find_captured";

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        return player != null && player.GetHeroLocation() == HeroLocationType.Captured;
    }

    protected override bool OnExecute()
    {
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        return new NetCommand(CommandInterface.Hero + taskCommand);
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        Player player = Player.GetCurrentPlayer();
        JsonData result = JsonPath.ResultPath.Get(request.JsonData);
        // With no player or no result node, the stored list is left as it was.
        if (player == null || result == null)
            return;

        CapturedHeroesMold[] molds = result.ParseBaseObjectArray<CapturedHeroesMold>(MoldManager.Get(), false);
        List<CapturedHeroes> capturedHeroes = new List<CapturedHeroes>();
        // A null mold array skips the loop, so an empty list is stored and any earlier holders are
        // cleared. Each mold is cast to CapturedHeroes.
        for (int i = 0; molds != null && i < molds.Length; i++)
        {
            capturedHeroes.Add((CapturedHeroes)molds[i]);
        }
        player.SetCapturedHeroes(capturedHeroes);
    }
}
