/*
 * Caches one grid cell of a realm: its players, locations and territory chunk, plus an expiry
 * deadline fixed at construction. Territory lookups take absolute tile coordinates and subtract
 * the cell's tile offset before reaching the chunk. Player and city lookups check the current
 * player first, when that player is in this realm, and then the cached player list, which AddCity
 * refuses to fill with the current player. The update and remove methods change the cached lists
 * in place, and the cell counts as stale once Expire is called or server time passes the deadline.
 */
using System.Collections.Generic;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using UnityEngine;

public class RealmGridData
{
	public readonly long   realmUid;
	/// <summary>
	/// Grid cell coordinates; the tile offsets below scale them by RealmController.RealmGridSize,
	/// so cell (3, 2) starts at tile (3·RealmGridSize, 2·RealmGridSize).
	/// </summary>
	public readonly int x, y;
	public readonly int relativeTileX, relativeTileY;
	/// <summary>
	/// Absolute server time in seconds after which IsExpired reports true; Expire does not move it.
	/// </summary>
	public readonly long   expireTimeSeconds;
	
	/// <summary>
	/// Lifetime of a cell in seconds, counted from construction, so 360 is six minutes.
	/// </summary>
	public static readonly int ExpireTimeSeconds = 360;
	
	private List<Player>   players;
	private List<Location> locations;
	public TerritoryChunk territory;

	/// <summary>
	/// Manual expiry flag, set by Expire and combined with the time check in IsExpired.
	/// </summary>
	private bool expired = false;

	public RealmGridData(long realmUid, int x, int y)
	{
		this.realmUid = realmUid;
		this.x        = x;
		this.y        = y;
		relativeTileX = x * RealmController.RealmGridSize;
		relativeTileY = y * RealmController.RealmGridSize;
		// For example, built at server time 1000, the cell expires once server time exceeds 1360.
		expireTimeSeconds = TimerManager.GetServerTimeSeconds() + ExpireTimeSeconds;
	}

	public void SetPlayers(List<Player> players)
	{
		this.players = players;
	}

	public void SetLocations(List<Location> locations)
	{
		this.locations = locations;
	}

	public void SetTerritory(TerritoryChunk chunk)
	{
		territory = chunk;
	}

	public void UpdateTerritoryTile(int tileX, int tileY, TerritoryTile tile)
	{
		if (territory == null)
		{
			return;
		}

		// Converts absolute tiles to chunk-local ones: tile (3·RealmGridSize + 5, 2·RealmGridSize
		// + 1) in cell (3, 2) maps to (5, 1).
		int updateTileX = tileX - relativeTileX;
		int updateTileY = tileY - relativeTileY;
		territory.SetTerritory(updateTileX, updateTileY, tile); 
	}

	public string GetAllianceTag(long allianceUid)
	{
		// Return the current player's alliance tag if the requested allianceUid matches.
		if (players == null)
		{
			// Without a loaded player list, even the current player's alliance is not checked.
			return null;
		}
		Player playerData = Player.GetCurrentPlayer();
		if (playerData != null && playerData.NetworkAlliance != null && playerData.allianceUID.GetUniqueId() == allianceUid)
		{
			return playerData.NetworkAlliance.Tag;
		}

		// The first cached player whose alliance uid matches returns its AllianceTag when one is
		// set; otherwise a player whose NetworkAlliance id matches returns that alliance's tag.
		int playersSize = players.Count;
		for (int i = 0; i < playersSize; ++i)
		{
			var player = players[i];
			if (player.allianceUID.GetUniqueId() == allianceUid)
			{
				if (player.AllianceTag != null)
				{
					return player.AllianceTag;
				}
			}
			if (player.NetworkAlliance != null)
			{
				if (player.NetworkAlliance.GetUniqueIdObject().GetUniqueId() == allianceUid)
				{
					return player.NetworkAlliance.Tag;
				}
			}
		}
		return null;
	}

	public Alliance GetAlliance(long allianceUid)
	{
		// Only cached players' NetworkAlliance objects are searched; the current player is not
		// consulted here.
		if (players == null)
		{
			return null;
		}


		int playersSize = players.Count;
		for (int i = 0; i < playersSize; ++i)
		{
			var player = players[i];
			if (player.NetworkAlliance != null)
			{
				if (player.NetworkAlliance.GetUniqueIdObject().GetUniqueId() == allianceUid)
				{
					return player.NetworkAlliance;
				}
			}
		}
		return null;
	}

	/**
	 * Returns the territory tile at the given x,y tile location with the data that has been loaded.
	 * If no territory has been loaded NULL is returned.
	 */
	public TerritoryTile GetTerritoryAt(int tileX, int tileY)
	{
		if (territory == null)
		{
			return null;
		}

		// Same absolute-to-local conversion as UpdateTerritoryTile.
		int absTileX = tileX - relativeTileX;
		int absTileY = tileY - relativeTileY;
		return territory.GetTerritory(absTileX, absTileY);
	}

	/**
	 * Returns a list of all players with the data that has been loaded.
	 */
	public List<Player> GetPlayers()
	{
		return players;
	}

	/**
	 * Returns a list of all locations with the data that has been loaded.
	 */
	public List<Location> GetLocations()
	{
		return locations;
	}

	public Location GetLocationAt(int tileX, int tileY)
	{
		if (locations == null)
		{
			return null;
		}

		// Linear scan for the first location with exactly these coordinates.
		for (int i = 0; i < locations.Count; i++)
		{
			Location location = locations[i];
			if (location.X == tileX && location.Y == tileY)
			{
				return location;
			}
		}
		return null;
	}

	/**
	 * Returns the realm city at the given x,y location with the data that has been loaded.
	 * If the city does not exist NULL is returned.
	 */
	public RealmCity GetRealmCityAt(int x, int y)
	{
		Player playerData = Player.GetCurrentPlayer();
		if (playerData != null)
		{
			// The current player's cities are checked first, only when that player is in this
			// realm, because AddCity keeps the current player out of the cached list. Each hit is
			// wrapped in a new RealmCity.
			if (playerData.realmUID.GetUniqueId() == realmUid)
			{
				City currentPlayerCity = playerData.GetCity(x,y);
				if (currentPlayerCity != null)
				{
					return new RealmCity(playerData, currentPlayerCity);
				}
			}
		}
		if (players != null)
		{
			for (int i = 0; i < players.Count; i++)
			{
				Player otherPlayerData = players[i];
				City city = otherPlayerData.GetCity(x, y);
				if (city != null)
				{
					return new RealmCity(otherPlayerData, city);
				}
			}
		}
		return null;
	}

	public Player GetPlayerById(long uniqueId)
	{
		Player playerData = Player.GetCurrentPlayer();
		// The current player is returned only if it belongs to this realm; otherwise the cached
		// list is searched by id.
		if (playerData != null && playerData.realmUID.GetUniqueId() == realmUid && uniqueId == playerData.UniqueId)
		{
			return playerData;
		}
		if (players != null)
		{
			for (int i = 0; i < players.Count; i++)
			{
				Player otherPlayerData = players[i];
				if (otherPlayerData.UniqueId == uniqueId)
				{
					return otherPlayerData;
				}
			}
		}
		return null;
	}

	public bool IsExpired()
	{
		// The deadline is strict, so a cell is still fresh at exactly expireTimeSeconds.
		return expired || TimerManager.GetServerTimeSeconds() > expireTimeSeconds;
	}

	public void Expire()
	{
		expired = true;
	}

	public void UpdateLocation(Location location)
	{
		if (locations != null)
		{
			for (int i = 0; i < locations.Count; i++)
			{
				Location existingLocation = locations[i];
				// Replaces the first entry with the same unique id in place; a location that is
				// not cached yet is not added.
				if (existingLocation.UniqueId == location.UniqueId)
				{
					locations[i] = location;
					break;
				}
			}
		}
	}

	public void UpdateCity(City city)
	{
		if (players != null)
		{
			int playerSize = players.Count;
			for (int i = 0; i < playerSize; ++i)
			{
				var player = players[i];
				// Overwrites the slot in the first player's city list that holds a city with the
				// same id; the city's Owner is left as given.
				int cityIndex = player.GetCityIndex(city.UniqueIdObject.GetUniqueId());
				if (cityIndex >= 0)
				{
					player.GetCities()[cityIndex] = city;
					break;
				}
			}
		}
	}

	public void UpdateCity(Player updatedPlayer, City city)
	{
		if (players != null)
		{
			int playerSize = players.Count;
			for (int i = 0; i < playerSize; ++i)
			{
				var player = players[i];
				// The loop does not break, so every cached entry with this player id is replaced
				// by updatedPlayer after the cities are carried over.
				if (player.UniqueId == updatedPlayer.UniqueId)
				{
					List<City> cities = player.GetCities();

					// Carry over the cached cities the updated player does not have yet.
					for (int j = 0; j < cities.Count; j++)
					{
						City existingCity = cities[j];
						if (updatedPlayer.GetCityIndex(existingCity.UniqueIdObject.GetUniqueId()) < 0)
						{
							updatedPlayer.AddCity(existingCity);
						}
					}

					players[i] = updatedPlayer;
				}
			}
		}
	}

	/**
	 * Removes the city, returns the removed city if removed, otherwise will return NULL
	 */
	public City RemoveCityById(long cityId)
	{
		if (cityId <= 0)
		{
			// An invalid id is only logged; the search still runs and normally finds nothing.
			LogUtils.LogError("Attempted to remove city with invalid unique id: " + cityId);
		}
		if (players != null)
		{
			for (int i = 0; i < players.Count; i++)
			{
				var player     = players[i];
				var playerCity = player.GetCity(cityId);
				if (playerCity != null)
				{
					var cities = player.GetCities();
					// Removes the city from the list returned by the owner's GetCities, which is
					// the first player found holding that id.
					cities.Remove(playerCity);
					return playerCity;
				}
			}
		}
		return null;
	}

	/**
	 * Removes the location, returns the removed location if removed, otherwise will return NULL
	 */
	public Location RemoveLocationById(long locationId)
	{
		if (locationId <= 0)
		{
			LogUtils.LogError("Attempted to remove location with invalid unique id: " + locationId);
		}
		if (locations != null)
		{
			for (int i = 0; i < locations.Count; i++)
			{
				Location currentLocation = locations[i];
				if (currentLocation.UniqueId == locationId)
				{
					// Only the first location with a matching id is removed.
					locations.RemoveAt(i);
					return currentLocation;
				}
			}
		}
		return null;
	}

	/**
	 * Removes the location, returns the removed location if removed, otherwise will return NULL
	 */
	public Location RemoveLocationByPosition(int x, int y)
	{
		if (locations != null)
		{
			for (int i = 0; i < locations.Count; i++)
			{
				Location currentLocation = locations[i];
				// Matches on exact coordinates and removes only the first location found there.
				if (currentLocation.X == x && currentLocation.Y == y)
				{
					locations.RemoveAt(i);
					return currentLocation;
				}
			}
		}
		return null;
	}

	/**
	 * Remove march by id
	 */
	public March RemoveMarchById(long playerId, long marchId)
	{
		if (players != null)
		{
			for (int i = 0; i < players.Count; i++)
			{
				var player = players[i];
				// Only cached players are searched, so the current player's marches are not
				// removed here.
				if (player.UniqueId == playerId)
				{
					List<March> marches = player.GetMarches();
					for (int j = 0; j < marches.Count; j++)
					{
						var currentMarch = marches[j];
						if (currentMarch.Id == marchId)
						{
							marches.RemoveAt(j);
							return currentMarch;
						}
					}
				}
			}
		}
		return null;
	}

	/**
	 * Returns the realm city of the given unique city id from the data that has been loaded.
	 * If the city does not exist NULL is returned.
	 */
	public City GetCityById(long cityId)
	{
		Player playerData = Player.GetCurrentPlayer();
		if (playerData != null)
		{
			// The current player's city wins over a cached player's city with the same id,
			// provided the current player is in this realm.
			if (playerData.realmUID.GetUniqueId() == realmUid)
			{
				City currentPlayerCity = playerData.GetCity(cityId);
				if (currentPlayerCity != null)
				{
					return currentPlayerCity;
				}
			}
		}
		if (players != null)
		{
			for (int i = 0; i < players.Count; i++)
			{
				Player otherPlayerData = players[i];
				City city = otherPlayerData.GetCity(cityId);
				if (city != null)
				{
					return city;
				}
			}
		}
		return null;
	}

	public Location GetLocationById(long locationId)
	{
		if (locations != null)
		{
			for (int i = 0; i < locations.Count; i++)
			{
				Location currentLocation = locations[i];
				if (currentLocation.UniqueId == locationId)
				{
					return currentLocation;
				}
			}
		}
		return null;
	}

	/**
	 * Adds a location to this realm grid data
	 */
	public void AddLocation(Location location)
	{
		if (locations == null)
		{
			// The list is created lazily with room for a single entry.
			locations = new List<Location>(1);
		}
		locations.Add(location);
	}

	public void AddCity(Player player, City city)
	{
		Player playerData = Player.GetCurrentPlayer();
		if (playerData != null)
		{
			// The current player is kept out of the cached list, since the lookups above read that
			// player from Player.GetCurrentPlayer.
			if (playerData.UniqueId == player.UniqueId)
			{
				LogUtils.LogError("Can't add current player to the realm grid cache player array!");
				return;
			}
		}
		if (players == null)
		{
			// The first player creates the list and is stored as given.
			players = new List<Player>(1);
			players.Add(player);
		}
		else
		{
			// A known player has the city merged in: an existing slot with the same id is
			// overwritten and the city's Owner is pointed at the cached player, otherwise the city
			// is appended. An unknown player is added as given.
			Player currentPlayer = GetPlayerById(player.UniqueId);
			if (currentPlayer != null)
			{
				int currentCityIndex = currentPlayer.GetCityIndex(city.UniqueIdObject.GetUniqueId());
				if (currentCityIndex >= 0)
				{
					city.Owner = currentPlayer;
					currentPlayer.GetCities()[currentCityIndex] = city;
				}
				else
				{
					currentPlayer.GetCities().Add(city);
				}
			}
			else
			{
				players.Add(player);
			}
		}
	}
}
