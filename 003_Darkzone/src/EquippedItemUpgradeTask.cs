using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

/// <summary>
/// Upgrades a gear item the hero wears to its next level, paying that level's costs. The costs
/// are taken and the level raised locally before the server confirms.
/// </summary>
public class EquippedItemUpgradeTask : BaseTask
{
    protected const string taskCommand = "upgrade_item";

    private readonly Hero hero;
    private readonly Item gear;
    private int level;

    public EquippedItemUpgradeTask(Hero hero, Item gear)
    {
        this.hero = hero;
        this.gear = gear;
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null || hero == null || gear == null || !hero.equipped.Contains(gear))
            return false;

        ItemLevel nextLevel = gear.GetLevelAt(gear.Level + 1);
        return nextLevel != null && nextLevel.costs.CheckCostsMet(player);
    }

    protected override bool OnExecute()
    {
        Player player = Player.GetCurrentPlayer();
        List<Cost> costs = gear.GetLevelAt(gear.Level + 1).costs;
        for (int i = 0; i < costs.Count; i++)
        {
            costs[i].Take(player, 1);
        }

        // The level sent is the one the gear had before this upgrade.
        level = gear.Level;
        gear.Level += 1;
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        UniqueIdObject uidObject = hero.UniqueIdObject;
        postParams.AddParam("hero_uid", uidObject.HasUniqueId() ? uidObject.GetUniqueId().ToString() : UniqueIdObject.UniqueIdTag);
        postParams.AddParam("item_subtype", gear.Subtype);
        postParams.AddParam("item_level", level);

        NetCommand command = new NetCommand(CommandInterface.Hero + taskCommand, postParams.ToString());
        if (!uidObject.HasUniqueId())
        {
            command.Prerequisite = new UniqueIdPrerequisite(command, uidObject);
        }
        return command;
    }
}
