/*
 * Recalls the current player's units stationed with another player, finding the station by the
 * target player's uid and its x and y. OnExecute moves the units locally first: it removes the
 * station and adds its units to the given city. The command then posts the city, the target and
 * the position to the city recall endpoint.
 */
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

/// <summary>
/// Calls back the player's units stationed with another player at the given map position; they
/// leave the station and return to the given home city.
/// </summary>
public class RecallStationedUnitsTask : BaseTask
{
    protected const string taskCommand = "recall";

    private readonly City city;
    private readonly int x;
    private readonly int y;
    private readonly long targetPlayerId;

    public RecallStationedUnitsTask(City city, int x, int y, long targetPlayerId)
    {
        this.city = city;
        this.x = x;
        this.y = y;
        this.targetPlayerId = targetPlayerId;
    }

    /// <summary>
    /// Returns the first station that matches both the target player and the position, or null.
    /// Validate requires a match, so OnExecute can read station.units.
    /// </summary>
    private StationedUnits GetStation()
    {
        List<StationedUnits> stations = Player.GetCurrentPlayer().GetStationedUnits();
        for (int i = 0; i < stations.Count; i++)
        {
            StationedUnits station = stations[i];
            if (station.PlayerUid == targetPlayerId && station.X == x && station.Y == y)
            {
                return station;
            }
        }

        return null;
    }

    public override bool Validate()
    {
        return city != null && Player.GetCurrentPlayer() != null && GetStation() != null;
    }

    protected override bool OnExecute()
    {
        StationedUnits station = GetStation();
        // The station is read before it is removed, so its units are still at hand to add to the
        // city.
        Player.GetCurrentPlayer().RemoveStationedUnits(targetPlayerId, x, y);
        city.AddUnits(station.units);
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder builder = new HttpPostParamBuilder();
        builder.AddParam("city_uid", city.UniqueIdObject.GetUniqueIdString());
        builder.AddParam("target_uid", targetPlayerId);
        builder.AddParam("x", x);
        builder.AddParam("y", y);

        NetCommand command = new NetCommand(CommandInterface.City + taskCommand, builder.ToString());
        // A city that has no unique id yet gets a UniqueIdPrerequisite on the command, tied to the
        // city's id object.
        if (!city.UniqueIdObject.HasUniqueId())
        {
            command.Prerequisite = new UniqueIdPrerequisite(command, city.UniqueIdObject);
        }

        return command;
    }
}
