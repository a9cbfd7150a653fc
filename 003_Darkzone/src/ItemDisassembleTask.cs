using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

/// <summary>
/// Breaks one gear item in the inventory down into part of the components spent on it
/// (Item.GetGearDisassembleRewards). The gear is taken and the components added locally before
/// the server confirms.
/// </summary>
public class ItemDisassembleTask : BaseTask
{
    protected const string taskCommand = "disassemble_item";

    private readonly Item gear;

    public ItemDisassembleTask(Item gear)
    {
        this.gear = gear;
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        return player != null && gear != null && player.Inventory.Get(gear.Subtype, gear.Level) != null;
    }

    protected override bool OnExecute()
    {
        Player player = Player.GetCurrentPlayer();
        List<Item> rewards = gear.GetGearDisassembleRewards(gear);
        player.Inventory.TakeItem(gear.Subtype, 1, gear.Level);
        for (int i = 0; i < rewards.Count; i++)
        {
            // A quarter of a small cost rounds down to nothing, and nothing is added for it.
            if (rewards[i].Quantity > 0)
            {
                player.Inventory.AddItem(rewards[i].Subtype, rewards[i].Quantity);
            }
        }
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        postParams.AddParam("item_subtype", gear.Subtype);
        postParams.AddParam("item_level", gear.Level);

        return new NetCommand(CommandInterface.Player + taskCommand, postParams.ToString());
    }
}
