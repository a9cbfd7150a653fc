/*
 * Validate checks that there is a current player, a gear item, a hero that is neither captured nor
 * dead, and a matching inventory item. It also stores the hero, which OnExecute and
 * CreateNetCommand then use, so it must run before them. OnExecute takes one matching item from
 * the inventory and equips one built from the same subtype and level. CreateNetCommand posts the
 * hero's id, subtype and level to the hero "equip" command.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

/// <summary>
/// Moves one gear item of the given level from the inventory onto the player's hero. The item is
/// moved locally before the server confirms.
/// </summary>
public class EquipItemTask : BaseTask
{
    protected const string taskCommand = "equip";

    private readonly Item gear;
    private Hero hero;

    public EquipItemTask(Item gear)
    {
        this.gear = gear;
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null || gear == null)
            return false;

        // The hero is kept for the later steps; it stays null until Validate gets here.
        hero = player.GetHero();
        if (hero == null || hero.IsCapturedOrDead())
            return false;

        return player.Inventory.Get(gear.Subtype, gear.Level) != null;
    }

    protected override bool OnExecute()
    {
        Player player = Player.GetCurrentPlayer();
        player.Inventory.TakeItem(gear.Subtype, 1, gear.Level);
        // The hero is given a new item with a count of 1, not the gear object that was passed in.
        hero.EquipItem(Item.Create(gear.Subtype, 1, gear.Level));
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        UniqueIdObject uidObject = hero.UniqueIdObject;
        // A hero with no server id yet sends the id tag instead, and a UniqueIdPrerequisite is
        // attached to the command.
        postParams.AddParam("hero_uid", uidObject.HasUniqueId() ? uidObject.GetUniqueId().ToString() : UniqueIdObject.UniqueIdTag);
        postParams.AddParam("item_subtype", gear.Subtype);
        postParams.AddParam("item_level", gear.Level);

        NetCommand command = new NetCommand(CommandInterface.Hero + taskCommand, postParams.ToString());
        if (!uidObject.HasUniqueId())
        {
            command.Prerequisite = new UniqueIdPrerequisite(command, uidObject);
        }
        return command;
    }
}
