/*
 * Heals units held by a hospital structure by reusing the unit production commands from
 * ProduceUnitTask. Validate requires a player, a hospital structure and a non-empty unit list in
 * which each unit passes UnitUtils.ValidateProduction. The command sends the structure uid plus
 * paired unit subtype and quantity arrays. OnExecute applies the result locally. The normal path
 * removes the units, deducts costs, and either produces them at once or queues them. The instant
 * path charges premium currency and production costs, moves the units into the city garrison,
 * restores their power and fires one production event.
 */
using System.Collections.Generic;

using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using MeltaTro.Data;

using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;

using BelsaNex.ClientUnity.Data.Prerequisite;

public class HealUnitTask : BaseTask
{
	private readonly Structure structure;
	private readonly bool instant;
	private readonly List<Unit> units;

	public HealUnitTask(Structure structure, List<Unit> units, bool instant)
	{
		this.structure = structure;
		this.instant = instant;
		this.units = units;
	}

	public override bool Validate()
	{
		Player player = Player.GetCurrentPlayer();
		if (player == null)
		{
			return false;
		}

		if (structure == null || !structure.IsHospital())
		{
			return false;
		}

		if (units == null || units.Count == 0)
		{
			return false;
		}

		for (int i = 0; i < units.Count; ++i)
		{
			Unit unit = units[i];

			// A single failing unit rejects the whole batch, so no part of the list is sent.
			UnitValidationResult validationResult = UnitUtils.ValidateProduction(structure, unit, unit.Quantity, instant, true);
			if (validationResult != UnitValidationResult.SUCCESS)
			{
				return false;
			}
		}

		return true;
	}

	protected override NetCommand CreateNetCommand()
	{
		HttpPostParamBuilder builder = new HttpPostParamBuilder();

		UniqueIdObject uidObj = structure.GetUidObject();
		// When the structure has no unique id yet, UniqueIdTag is sent in place of a number, and
		// the prerequisite below ties the command to uidObj.
		builder.AddParam("structure_uid", uidObj.HasUniqueId() ? uidObj.GetUniqueId().ToString() : UniqueIdObject.UniqueIdTag);

		for (int i = 0; i < units.Count; ++i)
		{
			Unit unit = units[i];

			// The arrays pair by index, so unit i's subtype and quantity share position i; for
			// example, two units give two entries in each array.
			builder.AddParam("unit_subtypes[]", unit.Subtype);
			builder.AddParam("unit_quantities[]", unit.Quantity);
		}

		// The instant flag chooses between ProduceUnitTask's instant and normal produce commands
		// under the structure interface.
		string command = CommandInterface.Structure + (instant ? ProduceUnitTask.InstantProduceCommand : ProduceUnitTask.ProduceCommand);
		NetCommand netCommand = new NetCommand(command, builder.ToString());

		if (!uidObj.HasUniqueId())
		{
			netCommand.Prerequisite = new UniqueIdPrerequisite(netCommand, uidObj);
		}

		return netCommand;
	}

	protected override bool OnExecute()
	{
		Player player = Player.GetCurrentPlayer();
		City city = structure.City;
		ProductionQueue productionQueue = city.GetProductionQueue(structure.ProductionQueue);

		if (!instant)
		{
			for (int i = 0; i < units.Count; ++i)
			{
				Unit unit = units[i];

				// Charge last now to use it in the next method
				List<Cost> costs = unit.GetProductionCosts(true);

				// Removal happens after the costs are read, so the cost lookup sees the unit
				// before the structure changes.
				structure.RemoveUnit(unit);
				UpgradeUtils.DeductCosts(player, costs);

				// Production time is computed for a quantity of 1. A result of zero or less
				// produces the unit at once; any positive time adds it to the queue.
				if (Unit.CalculateProductionTimeSeconds(unit.UnitType, unit.BuildCost, false, 1L, false) <= 0L)
				{
					productionQueue.Produce(unit);
				}
				else
				{
					productionQueue.Add(unit);
				}
			}

			return true;
		}
		else
		{
			for (int i = 0; i < units.Count; ++i)
			{
				Unit unit = units[i];

				/* Charge current and last to match behaviour of server */
				long premiumCosts = unit.GetPremiumCosts(true);
				player.CurrencySet.Subtract(EnumUtils.GetCurrencyKey(Currency.PremiumCurrency), premiumCosts);

				List<Cost> productionCosts = unit.GetProductionCosts(true);
				UpgradeUtils.TakeCostsUntilEmpty(productionCosts, player);

				// Remove the units from station
				structure.RemoveUnit(unit);

				// Add the units to the city garrison
				city.AddUnits(player, unit.Subtype, unit.Quantity);

				// Add current power back to the player
				player.AddPower(unit.GetCurrentPower(), false);
			}

			// The event fires once after all units are handled, and only on the instant path.
			PlayerEvents.FireUnitProductionEvent(new ProductionQueueEventArgs(productionQueue, ProductionEventType.UnitsProduced));
		}

		return true;
	}

}
