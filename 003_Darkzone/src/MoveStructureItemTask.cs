/*
 * Validate accepts a move only when the player, the item and the target position all check out.
 * UseItem applies the move locally by taking itemQuantity items (1, passed to the base) and
 * setting the structure's position. CreateNetCommand builds the server request from the same
 * values. When the structure has no server id yet, the request carries a placeholder tag and a
 * UniqueIdPrerequisite on the structure's id object.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Prerequisite;
using MeltaTro.Data;

/// <summary>
/// Uses a structure move item to move a structure to another free position of the same slot.
/// </summary>
public class MoveStructureItemTask : UseItemTask
{
    private readonly Structure structure;
    private readonly int position;

    public MoveStructureItemTask(Item item, Structure structure, int position) : base(item, 1)
    {
        this.structure = structure;
        this.position = position;
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null || structure == null || structure.City == null)
        {
            return false;
        }

        if (!player.Inventory.HasItem(itemSubtype))
        {
            return false;
        }

        // The target must be another position of the structure's slot, with nothing built on it.
        if (position < 0 || position == structure.Position)
        {
            return false;
        }

        // Free means no structure of the same slot subtype stands at that position in the city;
        // for example, a move from 2 to 5 is refused while position 5 is taken.
        return structure.City.GetStructureBySlot(structure.Slot.Subtype, position) == null;
    }

    protected override bool UseItem(Player player)
    {
        player.Inventory.TakeItem(itemSubtype, itemQuantity);
        structure.Position = position;
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        UniqueIdObject uidObject = structure.GetUidObject();
        // Without an id yet, UniqueIdTag is sent in its place and the prerequisite below is
        // attached.
        postParams.AddParam("structure_uid", uidObject.HasUniqueId() ? uidObject.GetUniqueId().ToString() : UniqueIdObject.UniqueIdTag);
        postParams.AddParam("item_subtype", itemSubtype);
        postParams.AddParam("position", position);

        NetCommand command = new NetCommand(CommandInterface.Structure + taskCommand, postParams.ToString());
        if (!uidObject.HasUniqueId())
        {
            command.Prerequisite = new UniqueIdPrerequisite(command, uidObject);
        }

        return command;
    }
}
