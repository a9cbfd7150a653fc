using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

/// <summary>
/// Lets an enemy hero held in the player's prison go back to its owner. The hero leaves the
/// prison locally before the server confirms.
/// </summary>
public class HeroReleaseTask : BaseTask
{
    protected const string taskCommand = "release";

    private readonly Hero hero;

    public HeroReleaseTask(Hero hero)
    {
        this.hero = hero;
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        return player != null && hero != null && hero.UniqueIdObject.HasUniqueId() && player.GetCapturedHeroes().Contains(hero);
    }

    protected override bool OnExecute()
    {
        Player.GetCurrentHome().RemoveCapturedHero(hero);
        PlayerEvents.FireHeroEvent(new HeroEventArgs(hero, HeroEventArgs.HeroEventType.ReleasedEnemyHero));
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        postParams.AddParam("hero_uid", hero.UniqueIdObject.GetUniqueId());
        return new NetCommand(CommandInterface.Hero + taskCommand, postParams.ToString());
    }
}
