/*
 * Upgrades a gear item by one level. Validate requires the item at its current level in the
 * inventory and a next level whose costs the player meets. OnExecute pays each of those costs
 * once, then swaps one item at the current level for one at the next level.
 */
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

/// <summary>
/// Upgrades one gear item in the inventory to its next level, paying that level's costs. The
/// costs are taken and the item replaced locally before the server confirms.
/// </summary>
public class ItemUpgradeTask : BaseTask
{
    protected const string taskCommand = "upgrade_item";

    private readonly Item gear;

    public ItemUpgradeTask(Item gear)
    {
        this.gear = gear;
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null || gear == null)
            return false;

        if (player.Inventory.Get(gear.Subtype, gear.Level) == null)
            return false;

        // A null next level refuses the upgrade; otherwise every cost of that level must be met.
        ItemLevel nextLevel = gear.GetLevelAt(gear.Level + 1);
        return nextLevel != null && nextLevel.costs.CheckCostsMet(player);
    }

    protected override bool OnExecute()
    {
        Player player = Player.GetCurrentPlayer();
        // The next level is looked up again without a null check, so OnExecute relies on Validate
        // having passed.
        List<Cost> costs = gear.GetLevelAt(gear.Level + 1).costs;
        for (int i = 0; i < costs.Count; i++)
        {
            costs[i].Take(player, 1);
        }

        // The old level is taken before the new one is added, so the inventory holds one more item
        // at level + 1 and one fewer at the current level.
        player.Inventory.TakeItem(gear.Subtype, 1, gear.Level);
        player.Inventory.AddItem(gear.Subtype, 1, gear.Level + 1);
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        postParams.AddParam("item_subtype", gear.Subtype);
        // The level sent is gear.Level, the level the item is upgraded from.
        postParams.AddParam("item_level", gear.Level);

        return new NetCommand(CommandInterface.Player + taskCommand, postParams.ToString());
    }
}
