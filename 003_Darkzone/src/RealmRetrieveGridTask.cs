/*
 * Fetches one grid of a realm and builds a RealmGridData from the reply. Validate needs a positive
 * realm uid and a sector that RealmController accepts. The reply's players and locations become
 * lists, empty when absent, and its territory array becomes a TerritoryChunk whose slots start
 * neutral. Only the tiles listed in the reply are overwritten, each marked as own when its
 * alliance is the current player's. The data is sent through the message queue as the event
 * sender.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using LitJson;
using MeltaTro.Data;

/// <summary>
/// Fetches one grid of a realm: the other players with their cities and marches there, the
/// locations, and the territory, listed tile by tile for the tiles an alliance holds (the others
/// are neutral). GridResponseEvent is raised with the grid data as the sender.
/// </summary>
public class RealmRetrieveGridTask : BaseTask
{
	/// <summary>
	/// One instance fills every unlisted slot of every chunk: alliance 0, not own and no supply, in
	/// the same argument order as the listed tiles below.
	/// </summary>
	private static readonly TerritoryTile NeutralTile = new TerritoryTile(0, false, false);

	private readonly long realmUid;
	private readonly int gridX;
	private readonly int gridY;

	public event EventHandler GridResponseEvent;

	public RealmRetrieveGridTask(long realmUid, int gridX, int gridY)
	{
		this.realmUid = realmUid;
		this.gridX = gridX;
		this.gridY = gridY;
	}

	public override bool Validate()
	{
		return realmUid > 0 && RealmController.IsValidSector(gridX, gridY);
	}

	protected override NetCommand CreateNetCommand()
	{
		HttpPostParamBuilder postParams = new HttpPostParamBuilder();
		postParams.AddParam("realm_uid", realmUid);
		postParams.AddParam("x", gridX);
		postParams.AddParam("y", gridY);
		return new NetCommand(CommandInterface.Realm + "grid", postParams.ToString());
	}

	protected override bool OnExecute()
	{
		return true;
	}

	protected override void OnRequestReceived(NetCommandRequest request)
	{
		JsonData result = JsonPath.ResultPath.Get(request.JsonData);
		RealmGridData gridData = new RealmGridData(realmUid, gridX, gridY);
		gridData.SetPlayers(this.GetList<Player, PlayerMold>(result.Get("players")) ?? new List<Player>());
		gridData.SetLocations(this.GetList<Location, LocationMold>(result.Get("locations")) ?? new List<Location>());
		gridData.SetTerritory(ParseTerritory(result.Get("territory")));
		MessageQueue.Invoke(GridResponseEvent, gridData);
	}

	private TerritoryChunk ParseTerritory(JsonData territory)
	{
		int size = RealmController.RealmGridSize;
		TerritoryTile[] tiles = new TerritoryTile[size * size];
		for (int i = 0; i < tiles.Length; i++)
		{
			tiles[i] = NeutralTile;
		}

		Player player = Player.GetCurrentPlayer();
		// This is 0 when there is no player or no alliance, and the allianceUid > 0 test below
		// keeps that 0 from matching tiles held by no alliance.
		long playerAllianceUid = player != null && player.HasAlliance() ? player.allianceUID.GetUniqueId() : 0;
		if (territory != null && territory.IsArray)
		{
			for (int i = 0; i < territory.Count; i++)
			{
				JsonData tile = territory[i];
				// Tiles come in realm coordinates, and subtracting the grid's origin gives the
				// slot. With a grid size of 10, grid (2,3) and tile (25,31) give local (5,1),
				// which is slot 1*10+5 = 15. Tiles outside the grid are skipped.
				int localX = tile.Get("x").GetInt() - gridX * size;
				int localY = tile.Get("y").GetInt() - gridY * size;
				if (localX < 0 || localY < 0 || localX >= size || localY >= size)
				{
					continue;
				}
				long allianceUid = tile.Get("alliance_uid").GetLong();
				bool supply = tile.Get("supply").GetBoolean();
				tiles[localY * size + localX] = new TerritoryTile(allianceUid, allianceUid > 0 && allianceUid == playerAllianceUid, supply);
			}
		}
		return new TerritoryChunk(gridX, gridY, tiles);
	}
}
