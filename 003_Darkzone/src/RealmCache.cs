/*
 * Holds the client's cached view of one realm: the Realm record fetched on demand, up to nine
 * grids of tile data, a march cache and a securable controller built on first use. Grid data
 * arrives through UpdateGridData, which evicts the grid furthest from the new one when the cache
 * is full. It then recomputes tile lock state from the cities in that grid and its cached
 * neighbours, feeds players to the march cache and posts change events through MessageQueue. Tile
 * queries map tile coordinates to a grid by dividing by RealmController.RealmGridSize and give
 * null or false when that grid is not cached. Lock, supply and adjacency checks scan small windows
 * of tiles around a point using the fixed offset tables.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data.WorldMap;
using MeltaTro.Data;
using UnityEngine;

public class RealmCache {
	
	/// <summary>
	/// Upper bound on gridCache size; UpdateGridData evicts one grid before adding a new one when
	/// the count reaches it.
	/// </summary>
	public static readonly int MaxGridsCached = 9;
	
	/// <summary>
	/// The four orthogonal neighbour offsets, used by CanSupply.
	/// </summary>
	public static readonly RealmVectorStruct[] CrossVectors = new [] {
		new RealmVectorStruct(-1, 0),
		new RealmVectorStruct(1, 0),
		new RealmVectorStruct(0, 1),
		new RealmVectorStruct(0, -1)
	};
	
	/// <summary>
	/// All eight neighbour offsets, the four orthogonal ones first and then the diagonals; used
	/// both for neighbouring grids and for neighbouring tiles.
	/// </summary>
	public static readonly RealmVectorStruct[] SurroundingVectors = new[] {
		new RealmVectorStruct(-1, 0),
		new RealmVectorStruct(1, 0),
		new RealmVectorStruct(0, 1),
		new RealmVectorStruct(0, -1),
		new RealmVectorStruct(-1, -1),
		new RealmVectorStruct(-1, 1),
		new RealmVectorStruct(1, -1),
		new RealmVectorStruct(1, 1),
	};
	
	private readonly long realmUid;
	
	private MeltaTro.Data.Realm realm;
	/// <summary>
	/// True from a successful RequestRealm until OnRealmReceived runs, and cleared again by a
	/// request that fails to start.
	/// </summary>
	private bool requestingRealm;
	private WorldMapSecurableController securableController;
	private RealmMarchCache marchCache;
	
	/// <summary>
	/// Unordered list searched linearly by grid x and y; UpdateGridData keeps at most one entry per
	/// grid position.
	/// </summary>
	private readonly List<RealmGridData> gridCache;

	public RealmCache(long realmUid) {
		this.realmUid = realmUid;
		this.gridCache = new List<RealmGridData>(RealmCache.MaxGridsCached);
		this.securableController = null;
		this.marchCache = new RealmMarchCache();
	}

	public long RealmUid {
		get {
			return this.realmUid;
		}
	}
	
	public MeltaTro.Data.Realm Realm {
		get {
			return this.realm;
		}
	}

	public event EventHandler RealmUpdateEvent;
	
	public event EventHandler RealmDataUpdateEvent;

	public event EventHandler TerritoryUpdateEvent;

	/// <summary>
	/// Returns the first cached grid whose x and y match, or null when that grid is not cached.
	/// </summary>
	public RealmGridData GetGridData(int gridX, int gridY) {
		for (int i = gridCache.Count, j = 0; j < i; j++) {
			RealmGridData data = this.gridCache[j];
			if (data.x == gridX && data.y == gridY) {
				return data;
			}
		}
		return null;
	}

	public RealmGridData GetGridDataFromTile(int tileX, int tileY) {
		// Integer division maps tiles to grids, e.g. tile (120, 49) with RealmGridSize 50 gives
		// grid (2, 0).
		int gridX = tileX / RealmController.RealmGridSize;
		int gridY = tileY / RealmController.RealmGridSize;
		return GetGridData(gridX, gridY);
	}

	public TerritoryTile GetTerritoryFromTile(int tileX, int tileY) {
		RealmGridData data = GetGridDataFromTile(tileX, tileY);
		if (data == null) {
			return null;
		}
		return data.GetTerritoryAt(tileX, tileY);
	}

	/* Expire all data for this realm. */
	public void Expire(bool clearCache = false) {
		// Clearing drops every grid and march entry; otherwise the grids stay cached and each only
		// has its own Expire called. The Realm record is kept in both cases.
		if (clearCache) {
			this.gridCache.Clear();
			this.marchCache.Clear();
		} else {
			for (int i = 0; i < this.gridCache.Count; i++) {
				RealmGridData data = this.gridCache[i];
				data.Expire();
			}
		}
	}

	public bool IsRequestingRealm() {
		return this.requestingRealm;
	}
	
	/* Request the realm data from the server. */
	public RealmRetrieveTask RequestRealm() {
		// A repeat request is allowed and only logged; the earlier realm stays in place until the
		// new one arrives.
		if (this.realm != null) {
			LogUtils.LogWarning("Realm was already set, but requesting realm again.");
		}
		
		RealmRetrieveTask task = new RealmRetrieveTask(this.realmUid);
		bool succeed = task.Execute();
		
		// Only a task that started successfully marks the cache as requesting and routes its
		// RealmReceived event to OnRealmReceived; a failed start returns null.
		if (succeed) {
			this.requestingRealm = true;
			task.RealmReceived += this.OnRealmReceived;
			return task;
		}
		
		this.requestingRealm = false;
		return null;
	}

	/* A realm was received from the server. */
	private void OnRealmReceived(object sender, EventArgs e) {
		this.requestingRealm = false;
		// The task raises RealmReceived with the realm as sender; if the sender is not a Realm the
		// cast yields null, and SetRealm logs an error and keeps the old value.
		MeltaTro.Data.Realm received = sender as MeltaTro.Data.Realm;
		this.SetRealm(received);
	}
	
	/* Set the realm and update event listeners. */
	public void SetRealm(MeltaTro.Data.Realm realm) {
		if (realm == null) {
			LogUtils.LogError("Realm was null when retrieving realm: " + this.realmUid);
			return;
		}
		
		this.realm = realm;
		// Listeners are notified through MessageQueue rather than being invoked directly.
		MessageQueue.Invoke(this.RealmUpdateEvent, this);
	}
	
	/* Returns the cache index of the grid with [x] and [y]. */
	public int GetCacheIndex(int x, int y) {
		for (int i = 0; i < this.gridCache.Count; i++) {
			RealmGridData data = this.gridCache[i];
			if (data.x == x && data.y == y) {
				return i;
			}
		}
		return -1;
	}
	
	/* Returns the furthest index of the grid from [x] and [y]. */
	public int GetFurthestGridIndex(int x, int y) {
		// Starting at -1 lets the first grid win even at distance 0; an empty cache yields index
		// 0, and ties keep the earlier index because the comparison is strict.
		double furthestDistance = -1;
		int furthestIdx = 0;
		for (int i = 0; i < this.gridCache.Count; i++) {
			RealmGridData data = this.gridCache[i];
			// Squared distance between the two grids.
			double distance = Math.Pow(data.x - x, 2) + Math.Pow(data.y - y, 2);
			if (distance > furthestDistance) {
				furthestDistance = distance;
				furthestIdx = i;
			}
		}
		return furthestIdx;
	}
	
	/* Update the realm cache with new grid data. */
	public void UpdateGridData(RealmGridData data) {
		// An existing grid at the same position is replaced in place, so the cache never holds two
		// entries for one grid.
		int index = this.GetCacheIndex(data.x, data.y);
		if (index >= 0) {
			this.gridCache[index] = data;
		} else {
			// If we're at max cache, remove the furthest from [data].
			if (this.gridCache.Count == RealmCache.MaxGridsCached) {
				// Example: with (4,4) and (2,5) cached, adding (5,5) gives squared distances 2 and
				// 9, so (2,5) is removed.
				int furthestIdx = this.GetFurthestGridIndex(data.x, data.y);
				this.gridCache.RemoveAt(furthestIdx);
			}
			this.gridCache.Add(data);
		}
		
		// Lock data is computed after the grid is stored, because SetLocked finds each tile's
		// territory through the cache and skips tiles of uncached grids.
		this.CalculateLockData(data);
		this.marchCache.AddMarches(data.GetPlayers());
		// Both events carry the whole grid, and the territory event is raised on every grid
		// update, not only on territory edits.
		MessageQueue.Invoke(this.RealmDataUpdateEvent, this, new RealmGridArgs(data));
		MessageQueue.Invoke(this.TerritoryUpdateEvent, this, new TerritoryEventArgs(data));
	}

	/* Update the tile to reference the specified [allianceUid]. */
	public void UpdateTerritory(int x, int y, long allianceUid) {
		// Does nothing when the tile's grid is not cached or holds no territory tile there.
		TerritoryTile tile = GetTerritoryFromTile(x, y);
		if (tile != null) {
			// Mutable tile.
			if (tile.IsImmutable()) {
				tile = tile.ToInstance();
				RealmGridData gridData = GetGridDataFromTile(x, y);
				if (gridData != null) {
					gridData.UpdateTerritoryTile(x, y, tile);
				}
			}
			// The lock state is recomputed from surrounding cities, while wasLocked keeps the
			// tile's stored value from before this update.
			bool locked = this.IsLocked(x, y);
			TerritoryTileInstance instance = (TerritoryTileInstance) tile;
			bool wasLocked = instance.IsLocked();
			instance.SetLocked(locked);
			
			// A negative allianceUid only refreshes the lock flag. Otherwise the tile is claimed
			// with supply, unless it was locked and still is, in which case its alliance is set to
			// 0 and its supply removed.
			if (allianceUid >= 0) {
				if (!wasLocked || !locked) {
					instance.SetAllianceUid(allianceUid);
					instance.SetSupply(true);
				} else if (wasLocked && locked) {
					instance.SetAllianceUid(0);
					instance.SetSupply(false);
				}
			}
			
			FireTerritoryUpdateEvent(x, y, tile);
		}
	}
	
	public void UpdateSurroundingTerritory(int tileX, int tileY, long allianceUid, bool onlyStampCenter = true) {
		// Covers the 3x3 block centred on the tile; width and height hold exclusive end
		// coordinates, not sizes. With onlyStampCenter the eight neighbours get -1, so only their
		// lock state is refreshed while the centre is claimed.
		int startX = tileX - 1;
		int startY = tileY - 1;
		int width = startX + 3;
		int height = startY + 3;
		for (int x = startX; x < width; x++) {
			for (int y = startY; y < height; y++) {
				if (onlyStampCenter) {
					UpdateTerritory(x, y, x == tileX && y == tileY ? allianceUid : -1);
				} else {
					UpdateTerritory(x, y, allianceUid);
				}
			}
		}
	}
	
	public void UpdateTerritoryTile(int tileX, int tileY, TerritoryTile tile) {
		RealmGridData gridData = GetGridDataFromTile(tileX, tileY);
		if (gridData != null) {
			gridData.UpdateTerritoryTile(tileX, tileY, tile);
			// The event is raised only when the tile's grid is cached, whereas
			// FireTerritoryUpdateEvent raises it even with a null grid.
			MessageQueue.Invoke(this.TerritoryUpdateEvent, this, new TerritoryEventArgs(gridData, tile, new RealmVectorStruct(tileX, tileY)));
		}
	}
	
	public void FireTerritoryUpdateEvent(int tileX, int tileY, TerritoryTile tile) {
		RealmGridData gridData = GetGridDataFromTile(tileX, tileY);
		MessageQueue.Invoke(this.TerritoryUpdateEvent, this, new TerritoryEventArgs(gridData, tile, new RealmVectorStruct(tileX, tileY)));
	}
	
	/* Update the area of each grid. */
	private void CalculateLockData(RealmGridData data) {
		// Lock cities of the current grid first.
		List<MeltaTro.Data.Player> players = data.GetPlayers();
		for (int i = players.Count, j = 0; j < i; j++) {
			MeltaTro.Data.Player player = players[j];
			List<MeltaTro.Data.City> cities = player.GetCities();
			this.CalculateCityLockData(cities);
		}

		// The current player's cities in this realm are locked too, even when they are not in the
		// updated grid.
		MeltaTro.Data.Player currentPlayer = MeltaTro.Data.Player.GetCurrentPlayer();
		if (currentPlayer != null && currentPlayer.realmUID.GetUniqueId() == this.realmUid) {
			List<MeltaTro.Data.City> cities = currentPlayer.GetCities();
			for (int i = cities.Count, j = 0; j < i; j++) {
				MeltaTro.Data.City city = cities[j];
				this.CalculateSingleCityLockData(city);
			}
		}

		// These bounds are the tile lines just outside the updated grid on each side, e.g.
		// relativeTileX 100 gives columns 99 and 150.
		int minTileX = data.relativeTileX - 1;
		int maxTileX = data.relativeTileX + RealmController.RealmGridSize;
		int minTileY = data.relativeTileY - 1;
		int maxTileY = data.relativeTileY + RealmController.RealmGridSize;

		// Look at surrounding grids. If there are any discrepancies,
		// calculate their locked grids here.
		for (int i = 0; i < RealmCache.SurroundingVectors.Length; i++) {
			RealmVectorStruct offset = RealmCache.SurroundingVectors[i];
			RealmGridData surrounding = GetGridData(offset.x + data.x, offset.y + data.y);
			if (surrounding == null) {
				continue;
			}

			List<MeltaTro.Data.Player> surroundingPlayers = surrounding.GetPlayers();
			for (int j = surroundingPlayers.Count, k = 0; k < j; k++) {
				MeltaTro.Data.Player player = surroundingPlayers[k];
				List<MeltaTro.Data.City> cities = player.GetCities();
				for (int m = 0; m < cities.Count; m++) {
					MeltaTro.Data.City city = cities[m];
					// A neighbouring grid's city is used only if it lies on one of those four
					// lines, so that its lock area can reach into this grid; each coordinate is
					// tested on its own.
					if (city.X != minTileX && city.X != maxTileX && city.Y != minTileY && city.Y != maxTileY) {
						continue;
					}
					
					// Shielded cities, and outposts other than strategic outposts, lock no tiles
					// around themselves here.
					if (city.HasShield()) {
						continue;
					}

					if (city.IsOutpost() && city.GetOutpostStructure() != null && city.GetOutpostStructure().StructureType != StructureType.StrategicOutpost) {
						continue;
					}

					this.LockSurroundingTilesOnly(city.X, city.Y);
				}
			}
		}
	}

	private void CalculateCityLockData(List<MeltaTro.Data.City> cities) {
		for (int i = cities.Count, j = 0; j < i; j++) {
			MeltaTro.Data.City city = cities[j];
			this.CalculateSingleCityLockData(city);
		}
	}
	
	private void CalculateSingleCityLockData(MeltaTro.Data.City city) {
		// Shielded cities and harvest outposts lock only their own tile; every other city also
		// locks its eight neighbouring tiles.
		if (city.HasShield() || (city.IsOutpost() && city.GetOutpostStructure() != null && city.GetOutpostStructure().StructureType == StructureType.HarvestOutpost)) {
			this.SetLocked(city.X, city.Y, true);
			return;
		}
							
		this.SetLocked(city.X, city.Y, true);

		this.LockSurroundingTilesOnly(city.X, city.Y);
	}

	/// <summary>
	/// Locks the eight tiles around the point but not the point itself, skipping tiles the world
	/// map marks as blocked.
	/// </summary>
	private void LockSurroundingTilesOnly(int x, int y) {
		InstanceManager im = GameManager.Instance.InstanceManager;
		BelsaNex.ClientUnity.Data.WorldMap.WorldMap wm = im.WorldMapCache.WorldMap;
		for (int i = 0; i < RealmCache.SurroundingVectors.Length; i++) {
			int tileX = RealmCache.SurroundingVectors[i].x + x;
			int tileY = RealmCache.SurroundingVectors[i].y + y;
			if (wm.IsBlocked(tileX, tileY)) {
				continue;
			}
			this.SetLocked(tileX, tileY, true);
		}
	}


	/* Set the locked mode for the user's alliance at the provided location. */
	private void SetLocked(int x, int y, bool locked) {
		// Tiles whose grid is not cached or has no territory chunk are skipped without any log.
		RealmGridData gridData = GetGridDataFromTile(x, y);
		if (gridData == null || gridData.territory == null) {
			return;
		}
		TerritoryChunk territoryData = gridData.territory;
		territoryData.SetLocked(x, y, locked);
	}

	/* Determines if the provided location can supply based on the position of other city's territory. */
	public bool CanSupply(int tileX, int tileY) {
		Player player = Player.GetCurrentPlayer();
		if (player == null) {
			return false;
		}

		// Only the four orthogonal neighbours are checked, and tiles outside cached grids are
		// ignored.
		for (int i = 0; i < RealmCache.CrossVectors.Length; i++) {
			RealmVectorStruct offset = RealmCache.CrossVectors[i];
			TerritoryTile tile = GetTerritoryFromTile(offset.x + tileX, offset.y + tileY);
			if (tile == null) {
				continue;
			}

			// A player without an alliance can supply next to any neutral tile; an alliance member
			// needs a neighbour that has supply and is friendly to that alliance.
			if (!player.HasAlliance()) {
				if (tile.IsNeutral()) {
					return true;
				}
				continue;
			}
			
			if (tile.HasSupply() && tile.IsFriendlyTerritory(player.allianceUID.GetUniqueId())) {
				return true;
			}
		}

		return false;
	}
	
	/* Determines if the provided location is locked by the cities around it. */
	public bool IsLocked(int tileX, int tileY, long allianceUid = (-1)) {
		// The default window is the 3x3 block centred on the tile.
		return this.IsLocked(tileX, tileY, 3, 3, allianceUid);
	}

	/* Determines if the provided location is locked by the cities around it. */
	public bool IsLocked(int tileX, int tileY, int width, int height, long allianceUid = (-1)) {
		// The window starts one tile up and left of the centre, so it is centred only when width
		// and height are 3.
		int startX = tileX - 1;
		int startY = tileY - 1;
		int endX = startX + width;
		int endY = startY + height;
		
		InstanceManager im = GameManager.Instance.InstanceManager;
		BelsaNex.ClientUnity.Data.WorldMap.WorldMap wm = im.WorldMapCache.WorldMap;
		// A blocked centre tile is never reported as locked.
		if (wm.IsBlocked(tileX, tileY)) {
			return false;
		}
		
		for (int x = startX; x < endX; x++) {
			for (int y = startY; y < endY; y++) {
				RealmGridData data = GetGridDataFromTile(x, y);
				
				// Tiles in uncached grids are skipped, so the answer reflects cached data only.
				if (data == null) {
					continue;
				}

				// Any city on the centre tile locks it; a neighbouring city locks it only when it
				// is an unshielded home city or a strategic outpost.
				if (x == tileX && y == tileY) {
					// Lock the center location if it contains a city.
					RealmCity centerCity = data.GetRealmCityAt(x, y);
					if (centerCity != null) {
						return true;
					}
				} else {
					// Surrounding lock.
					RealmCity surroundingCity = data.GetRealmCityAt(x, y);
					if (surroundingCity != null) {
						if (surroundingCity.city.IsHome() && !surroundingCity.city.HasShield()) {
							return true;
						}

						if (surroundingCity.city.IsOutpost() && surroundingCity.city.GetOutpostStructure() != null && surroundingCity.city.GetOutpostStructure().StructureType == StructureType.StrategicOutpost) {
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	public Location GetAdjacentLocation(string locationSubtype, int tileX, int tileY, int width = 3, int height = 3) {
		// Scans x in the outer loop and y in the inner one and returns the first location whose
		// subtype matches, or null.
		int halfWidth = width / 2;
		int startX = tileX - halfWidth;
		int startY = tileY - halfWidth;
		int endX = startX + width;
		int endY = startY + height;
		
		for (int x = startX; x < endX; x++) {
			for (int y = startY; y < endY; y++) {
				RealmGridData data = GetGridDataFromTile(x, y);
				if (data == null) {
					continue;
				}
				
				Location location = data.GetLocationAt(x, y);
				if (location != null && location.Subtype.Equals(locationSubtype)) {
					return location;
				}
			}
		}

		return null;
	}

	public bool IsAdjacentToRealmLocation(int tileX, int tileY) {
		return IsAdjacentToRealmLocation(tileX, tileY, 3, 3);
	}

	/// <summary>
	/// True as soon as any tile in the window, centre included, holds a city or a location in a
	/// cached grid.
	/// </summary>
	public bool IsAdjacentToRealmLocation(int tileX, int tileY, int width, int height) {
		int startX = tileX - 1;
		int startY = tileY - 1;
		int endX = startX + width;
		int endY = startY + height;

		for (int x = startX; x < endX; x++) {
			for (int y = startY; y < endY; y++) {
				RealmGridData data = GetGridDataFromTile(x, y);

				if (data == null) {
					continue;
				}

				RealmCity city = data.GetRealmCityAt(x, y);
				if (city != null && city.city != null) {
					return true;
				}

				Location searchLocation = data.GetLocationAt(x, y);
				if (searchLocation != null) {
					return true;
				}
			}
		}

		return false;
	}

	/* Returns the grids covering the area between [tileA] and [tileB]. */
	public RealmVectorStruct[] GetVisibleGrids(RealmVectorStruct tileA, RealmVectorStruct tileB) {
		RealmVectorStruct gridFromA = this.GetGridFromTile(tileA);
		RealmVectorStruct gridFromB = this.GetGridFromTile(tileB);

		// Example: tiles in grids (1,1) and (2,3) give distances 1 and 2, so 2 * 3 = 6 grids
		// listed column by column: (1,1), (1,2), (1,3), (2,1), (2,2), (2,3).
		int xDistance = gridFromB.x - gridFromA.x;
		int yDistance = gridFromB.y - gridFromA.y;
		
		// Same grid, return one vector.
		if (xDistance == 0 && yDistance == 0) {
			return new [] { gridFromA };
		}

		// B is to the left or above A, this should never be possible.
		if (xDistance < 0 || yDistance < 0) {
			return new RealmVectorStruct[0];
		}
		
		int totalGrids = (xDistance + 1) * (yDistance + 1);
		RealmVectorStruct[] grids = new RealmVectorStruct[totalGrids];
		int index = 0;
		for (int x = 0; x <= xDistance; x++) {
			for (int y = 0; y <= yDistance; y++) {
				if (index == 0) {
					grids[index] = gridFromA;
				} else {
					grids[index] = new RealmVectorStruct(gridFromA.x + x, gridFromA.y + y);
				}
				index++;
			}
		}
		return grids;
	}

	/* Attempts to get the player from the realm cache. */
	public MeltaTro.Data.Player GetPlayerById(long playerUid) {
		// Grids are searched in cache order and the first match wins; the city lookup below works
		// the same way.
		for (int i = 0; i < this.gridCache.Count; i++) {
			RealmGridData gridData = this.gridCache[i];
			MeltaTro.Data.Player player = gridData.GetPlayerById(playerUid);
			if (player != null) {
				return player;
			}
		}
		return null;
	}

	/* Attempts to get the city from the realm cache. */
	public MeltaTro.Data.City GetCityById(long cityUid) {
		for (int i = 0; i < this.gridCache.Count; i++) {
			RealmGridData gridData = this.gridCache[i];
			MeltaTro.Data.City city = gridData.GetCityById(cityUid);
			if (city != null) {
				return city;
			}
		}
		return null;
	}

	/* Attempts to get the player's home city. */
	public MeltaTro.Data.City GetPlayerHomeCity(long playerUid) {
		for (int i = 0; i < this.gridCache.Count; i++) {
			RealmGridData gridData = this.gridCache[i];
			MeltaTro.Data.Player player = gridData.GetPlayerById(playerUid);
			// A match whose player has no home city is passed over and the search continues in
			// later grids.
			if (player != null && player.GetHome() != null) {
				return player.GetHome();
			}
		}
		return null;
	}

	/* Returns the calculated [x] and [y] of the tile belonging to a realm grid. */
	private RealmVectorStruct GetGridFromTile(RealmVectorStruct tile) {
		// Multiplies by the precomputed inverse of RealmGridSize and truncates, e.g. tile 120 *
		// 0.02 = 2.4 gives grid 2.
		int x = (int)(tile.x * RealmController.RealmGridSizeInverted);
		int y = (int)(tile.y * RealmController.RealmGridSizeInverted);
		return new RealmVectorStruct(x, y);
	}

	public WorldMapSecurableController GetSecurableController() {
		// Built on first use and reused afterwards.
		if (this.securableController == null) {
			this.securableController = new WorldMapSecurableController(this.realmUid);
		}
		return this.securableController;
	}

	public RealmMarchCache GetMarchCache() {
		return this.marchCache;
	}
}

/// <summary>
/// Pairs a city with the player that owns it, as returned by a grid's GetRealmCityAt.
/// </summary>
public class RealmCity {

	public readonly City city;
	public readonly MeltaTro.Data.Player player;

	public RealmCity(MeltaTro.Data.Player player, City city) {
		this.player = player;
		this.city = city;
	}
}
