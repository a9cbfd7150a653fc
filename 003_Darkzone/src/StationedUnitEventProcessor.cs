/*
 * Applies unit losses reported for one stationed location. For each unit type with a positive kill
 * count, it subtracts kills from the player's stationed groups whose owner uid and coordinates
 * match the event, removing units and empty groups as they reach zero. The full reported count is
 * then added to the home's dead units and subtracted from the player's power.
 */
using BelsaNex.ClientUnity.Net;
using BelsaNex.ClientUnity.Net.Notifications;
using MeltaTro.Data;
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Net.Event;

public class StationedUnitEventProcessor : INetEventProcessor
{
	public void HandleEvent(object sender, AbstractNetworkEvent networkEvent)
	{
		NetworkStationedUnitsEvent stationedUnitsEvent = (NetworkStationedUnitsEvent)networkEvent;

		var player = Player.GetCurrentPlayer();
		if (player == null)
		{
			return;
		}

		var home = player.GetHome();

		var units = stationedUnitsEvent.units;
		foreach (var kv in units)
		{
			var unitName = kv.Key;
			var killCount = kv.Value;

			if (killCount <= 0)
			{
				continue;
			}

			var stationedUnitsList = player.GetStationedUnits();
			// Walks backwards so that RemoveAt on a group or a unit does not shift entries still
			// to be visited.
			for (int listIndex = stationedUnitsList.Count - 1; listIndex >= 0; listIndex--)
			{
				StationedUnits stationedUnits = stationedUnitsList[listIndex];
				if (stationedUnits.PlayerUid != stationedUnitsEvent.playerUid || stationedUnits.X != stationedUnitsEvent.x || stationedUnits.Y != stationedUnitsEvent.y)
				{
					continue;
				}

				List<Unit> unitsToBeUpdated = stationedUnits.units;
				for (int unitsIndex = unitsToBeUpdated.Count - 1; unitsIndex >= 0; unitsIndex--)
				{
					Unit unit = unitsToBeUpdated[unitsIndex];
					if (!unit.Subtype.Equals(unitName))
					{
						continue;
					}

					// Example: a quantity of 5 and 8 kills removes the unit and leaves 3 kills for
					// later matches, while a quantity of 5 and 2 kills leaves 3 units.
					long unitsToSubtract = Math.Min(unit.Quantity, killCount);
					if (unitsToSubtract <= 0)
					{
						continue;
					}

					if (unitsToSubtract >= unit.Quantity)
					{
						unitsToBeUpdated.RemoveAt(unitsIndex);
					}
					else
					{
						unit.Quantity -= unitsToSubtract;
					}
					killCount -= unitsToSubtract;
					if (killCount <= 0)
					{
						break;
					}
				}
				if (unitsToBeUpdated.Count == 0)
				{
					stationedUnitsList.RemoveAt(listIndex);
				}

				if (killCount <= 0)
				{
					break;
				}
			}

			// Uses kv.Value rather than the remaining killCount, so the dead units record every
			// reported kill even when fewer matching units were found.
			var newUnit = Unit.Create(unitName, player.UniqueId, kv.Value);
			if (newUnit.IsDefenseUnit())
			{
				LogUtils.LogError("Dead unit is a defense unit!");
			}

			home.AddDeadUnits(newUnit);
			player.SubtractPower(newUnit.GetCurrentPower());
		}
	}
}
