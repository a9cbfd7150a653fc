/*
 * Validate rejects the request when the player or shelter is missing, the list is empty, any stack
 * is not fully held by the city, or the new total exceeds the shelter's capacity. OnExecute moves
 * each stack locally from the city into the shelter. CreateNetCommand sends the shelter's uid and
 * the stacks as matching subtype and quantity arrays. When the shelter has no unique id yet, the
 * command gets a UniqueIdPrerequisite.
 */
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

/// <summary>
/// Moves units of the shelter's city into the shelter, up to the shelter's unit capacity.
/// </summary>
public class ShelterUnitTask : BaseTask
{
    protected const string taskCommand = "shelter";

    protected readonly Structure shelter;
    protected readonly List<Unit> units;

    public ShelterUnitTask(Structure shelter, List<Unit> units)
    {
        this.shelter = shelter;
        this.units = units;
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null || shelter == null || !shelter.IsShelter() || shelter.City == null)
        {
            return false;
        }

        if (units == null || units.Count == 0)
        {
            return false;
        }

        // The count starts from the units already in the shelter. For example, 30 held plus picks
        // of 20 and 40 makes 90, which passes a capacity of 100 but fails one of 80.
        long total = shelter.GetTotalUnitCount();
        for (int i = 0; i < units.Count; i++)
        {
            // Each picked stack must be held by the city in full.
            if (units[i].Quantity <= 0 || shelter.City.GetUnitCountByUnit(units[i].Subtype) < units[i].Quantity)
            {
                return false;
            }
            total += units[i].Quantity;
        }

        return total <= shelter.GetUnitCapacity(player);
    }

    protected override bool OnExecute()
    {
        for (int i = 0; i < units.Count; i++)
        {
            shelter.City.RemoveUnits(units[i]);
            shelter.AddUnit(units[i]);
        }

        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder builder = new HttpPostParamBuilder();
        UniqueIdObject uidObject = shelter.GetUidObject();
        // When the shelter has no unique id, UniqueIdObject.UniqueIdTag is sent, and a
        // UniqueIdPrerequisite is attached below.
        builder.AddParam("structure_uid", uidObject.HasUniqueId() ? uidObject.GetUniqueId().ToString() : UniqueIdObject.UniqueIdTag);

        for (int i = 0; i < units.Count; i++)
        {
            // The i-th subtype goes with the i-th quantity, so the two parameters must be added in
            // the same order.
            builder.AddParam("unit_subtypes[]", units[i].Subtype);
            builder.AddParam("unit_quantities[]", units[i].Quantity);
        }

        NetCommand command = new NetCommand(CommandInterface.Structure + taskCommand, builder.ToString());
        if (!uidObject.HasUniqueId())
        {
            command.Prerequisite = new UniqueIdPrerequisite(command, uidObject);
        }

        return command;
    }
}
