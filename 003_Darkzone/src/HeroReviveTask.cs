using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using MeltaTro.Utils;

/// <summary>
/// Revives the hero in the hospital at once, paying for the remaining revive time in premium or
/// alliance currency. The hero returns and the currency is taken locally before the server
/// confirms.
/// </summary>
public class HeroReviveTask : BaseTask
{
    protected const string taskCommand = "revive";

    private readonly Hero hero;
    private readonly CurrencyType currencyType;
    private long cost;

    public HeroReviveTask(Hero hero, CurrencyType currencyType)
    {
        this.hero = hero;
        this.currencyType = currencyType;
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        City home = Player.GetCurrentHome();
        if (player == null || home == null || hero == null)
            return false;

        if (!hero.Equals(home.GetHospitalisedHero()) || !hero.IsCapturedOrDead())
            return false;

        // The price falls as the revive time runs down, as the revive panel shows it.
        long seconds = hero.ReturnTime - TimerManager.GetServerTimeSeconds();
        cost = currencyType == CurrencyType.Alliance ? CostUtils.GetTimeAllianceCost(seconds, false) : CostUtils.GetTimeCost(seconds, false);
        return player.CurrencySet.CanSubtract(EnumUtils.GetCurrencyKey(currencyType), cost);
    }

    protected override bool OnExecute()
    {
        Player.GetCurrentPlayer().CurrencySet.Subtract(EnumUtils.GetCurrencyKey(currencyType), cost);
        return HeroUtils.Revive();
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        UniqueIdObject uidObject = hero.UniqueIdObject;
        postParams.AddParam("hero_uid", uidObject.HasUniqueId() ? uidObject.GetUniqueId().ToString() : UniqueIdObject.UniqueIdTag);
        postParams.AddParam("currency_subtype", EnumUtils.GetCurrencyKey(currencyType));

        NetCommand command = new NetCommand(CommandInterface.Hero + taskCommand, postParams.ToString());
        if (!uidObject.HasUniqueId())
        {
            command.Prerequisite = new UniqueIdPrerequisite(command, uidObject);
        }
        return command;
    }
}
