/*
 * Validate checks that the shelter, its city and the request are usable. It then compares each
 * requested quantity with the total held in the shelter for that subtype and owner. OnExecute
 * moves the listed units locally before the server answers, and CreateNetCommand sends the same
 * list as paired arrays.
 */
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

/// <summary>
/// Brings sheltered units back out of the shelter into its city.
/// </summary>
public class UnshelterUnitTask : BaseTask
{
    protected const string taskCommand = "unshelter";

    protected readonly Structure shelter;
    protected readonly List<Unit> units;

    public UnshelterUnitTask(Structure shelter, List<Unit> units)
    {
        this.shelter = shelter;
        this.units = units;
    }

    public override bool Validate()
    {
        // The city is required because OnExecute adds the units to shelter.City.
        if (Player.GetCurrentPlayer() == null || shelter == null || !shelter.IsShelter() || shelter.City == null)
        {
            return false;
        }

        if (units == null || units.Count == 0)
        {
            return false;
        }

        for (int i = 0; i < units.Count; i++)
        {
            // Rejects a zero or negative quantity, or one larger than the sheltered total. For
            // example, asking for 30 when the shelter holds stacks of 20 and 15 gives a total of
            // 35, so it passes.
            if (units[i].Quantity <= 0 || GetShelteredCount(units[i]) < units[i].Quantity)
            {
                return false;
            }
        }

        return true;
    }

    private long GetShelteredCount(Unit unit)
    {
        long count = 0;
        List<Unit> sheltered = shelter.Units;
        for (int i = 0; i < sheltered.Count; i++)
        {
            // Only stacks with the same subtype and owner count toward the total, and all such
            // stacks are summed.
            if (sheltered[i].Subtype.Equals(unit.Subtype) && sheltered[i].Owner == unit.Owner)
            {
                count += sheltered[i].Quantity;
            }
        }

        return count;
    }

    protected override bool OnExecute()
    {
        // Units are taken from the shelter first and then added to the city, so they appear in the
        // city only after leaving the shelter.
        shelter.RemoveUnits(units);
        shelter.City.AddUnits(units);
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder builder = new HttpPostParamBuilder();
        UniqueIdObject uidObject = shelter.GetUidObject();
        builder.AddParam("structure_uid", uidObject.HasUniqueId() ? uidObject.GetUniqueId().ToString() : UniqueIdObject.UniqueIdTag);

        for (int i = 0; i < units.Count; i++)
        {
            // Index i of the subtypes array matches index i of the quantities array, in the order
            // of the list.
            builder.AddParam("unit_subtypes[]", units[i].Subtype);
            builder.AddParam("unit_quantities[]", units[i].Quantity);
        }

        NetCommand command = new NetCommand(CommandInterface.Structure + taskCommand, builder.ToString());
        // When the shelter has no server id yet, the placeholder tag sent above is paired with a
        // UniqueIdPrerequisite.
        if (!uidObject.HasUniqueId())
        {
            command.Prerequisite = new UniqueIdPrerequisite(command, uidObject);
        }

        return command;
    }
}
