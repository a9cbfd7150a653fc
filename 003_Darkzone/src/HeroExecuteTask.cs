/*
 * Executes a captured enemy hero across the task's overrides. Validate checks the player, the
 * hero's id, the level floor and that the hero is in the captured list. OnExecute only fires the
 * ExecutedEnemyHero event. CreateNetCommand sends the hero's id, and OnRequestReceived adds the
 * reward that the server returns to the inventory.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Task;
using LitJson;
using MeltaTro.Data;

/// <summary>
/// Executes an enemy hero held in the player's prison. Heroes below MinimumLevel cannot be
/// executed. The server answers the loot taken (data.reward: subtype, quantity), which goes to the
/// inventory.
/// </summary>
public class HeroExecuteTask : BaseTask
{
    protected const string taskCommand = "execute";
    public const int MinimumLevel = 30;

    private readonly Hero hero;

    public HeroExecuteTask(Hero hero)
    {
        this.hero = hero;
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        // The id is required because CreateNetCommand reads it directly, with no prerequisite to
        // wait for it. With MinimumLevel at 30, a level 29 hero fails and a level 30 hero passes.
        if (player == null || hero == null || !hero.UniqueIdObject.HasUniqueId() || hero.Level < MinimumLevel)
            return false;

        return player.GetCapturedHeroes().Contains(hero);
    }

    protected override bool OnExecute()
    {
        PlayerEvents.FireHeroEvent(new HeroEventArgs(hero, HeroEventArgs.HeroEventType.ExecutedEnemyHero));
        return true;
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        Player player = Player.GetCurrentPlayer();
        JsonData reward = request.JsonData?.Get("data")?.Get("reward");
        if (player != null && reward != null)
        {
            // The quantity arrives as a long and is cast to int. If there is no player, or no data
            // or reward node, nothing is added.
            player.Inventory.AddItem(reward.Get("subtype").GetString(), (int)reward.Get("quantity").GetLong());
        }
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        postParams.AddParam("hero_uid", hero.UniqueIdObject.GetUniqueId());
        return new NetCommand(CommandInterface.Hero + taskCommand, postParams.ToString());
    }
}
