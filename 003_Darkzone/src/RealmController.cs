/*
 * Owns one RealmCache per realm uid and one RealmSector per grid position, both created on first
 * request, plus a single request queue for grid downloads. Grid requests are checked against the
 * queue and reuse its current request unless forced. Grid and territory events from every cache
 * are re-raised on the controller with the cache as sender, so listeners subscribe once for all
 * realms. The controller for the running session is reached through Get.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Core;
using UnityEngine;

public class RealmController {

	/// <summary>
	/// Realms are laid out as 11 x 11 grids of 50 x 50 tiles, giving RealmTotalSize 550 tiles per
	/// side; RealmGridSizeInverted is 0.02.
	/// </summary>
	public static readonly int RealmGridSize = 50;
	public static readonly float RealmGridSizeInverted = 1.0f / RealmGridSize;
	public static readonly int RealmMaxGridSize = 11;
	public static readonly int RealmTotalSize = RealmGridSize * RealmMaxGridSize;
	
	private readonly Dictionary<long, RealmCache> realmCaches;
	private readonly Dictionary<RealmVectorStruct, RealmSector> sectorCaches;
	public readonly RealmRequestQueue requestQueue;

	public RealmController() {
		this.realmCaches = new Dictionary<long, RealmCache>(1);
		this.sectorCaches = new Dictionary<RealmVectorStruct, RealmSector>(1);
		this.requestQueue = new RealmRequestQueue();
	}

	public event EventHandler RealmGridUpdateEvent;

	public event EventHandler TerritoryUpdateEvent;

	public RealmVectorStruct GetGrid(int tileX, int tileY) {
		return new RealmVectorStruct(tileX / RealmController.RealmGridSize, tileY / RealmController.RealmGridSize);
	}

	/// <summary>
	/// Sectors are created on demand and kept for the controller's lifetime.
	/// </summary>
	public RealmSector GetGridSector(int tileX, int tileY) {
		RealmVectorStruct gridVector = GetGrid(tileX, tileY);
		RealmSector sector = null;
		this.sectorCaches.TryGetValue(gridVector, out sector);
		if (sector == null) {
			sector = new RealmSector(1, gridVector);
			this.sectorCaches.Add(gridVector, sector);
		}
		return sector;
	}

	public static bool IsValidSector(RealmVectorStruct gridVector) {
		return IsValidSector(gridVector.x, gridVector.y);
	}

	public static bool IsValidSector(int x, int y) {
		int maxGridSize = RealmMaxGridSize;
		// Valid grid coordinates run from 0 to 10 on each axis.
		if (x < 0 || y < 0 || x >= maxGridSize || y >= maxGridSize) {
			return false;
		}

		return true;
	}
	
	public static bool IsValidSector(int realmSize, int x, int y) {
		// The grid count is derived from the realm's tile size, e.g. 550 * 0.02 = 11 grids, so
		// valid coordinates run from 0 to 10.
		int maxGridSize = (int)(realmSize * RealmController.RealmGridSizeInverted);
		if (x < 0 || y < 0 || x >= maxGridSize || y >= maxGridSize) {
			return false;
		}

		return true;
	}

	/* Creates a single request to the server for grid data. */
	public RealmSectorRequest RequestGridSingle(long realmUid, RealmVectorStruct gridVector, bool force = false) {
		// When the queue already covers this grid and force is false, the queue's current request
		// is returned instead of a new one.
		if (!force && this.requestQueue.IsRequestingGrid(realmUid, gridVector.x, gridVector.y)) {
			return this.requestQueue.GetRequest();
		}

		RealmVectorStruct[] vectors = new [] { gridVector };
		RealmSectorRequest task = new RealmSectorRequest(this, realmUid, vectors);
		// The new task is handed to the queue through SetRequest before being returned.
		this.requestQueue.SetRequest(task);
		return task;
	}

	/* Creates a single request to the server for grid data. */
	public RealmSectorRequest RequestGridSingle(long realmUid, int tileX, int tileY, bool force = false) {
		// Like the overload above, this passes grid coordinates to IsRequestingGrid, not tile
		// coordinates.
		if (!force && this.requestQueue.IsRequestingGrid(realmUid, GetGrid(tileX, tileY).x, GetGrid(tileX, tileY).y)) {
			return this.requestQueue.GetRequest();
		}

		RealmVectorStruct gridVector = GetGrid(tileX, tileY);
		RealmVectorStruct[] vectors = new [] { gridVector };
		RealmSectorRequest task = new RealmSectorRequest(this, realmUid, vectors);
		this.requestQueue.SetRequest(task);
		return task;
	}

	/* Creates a request to the server for the grids provided. */
	public RealmSectorRequest RequestGrid(IList<RealmVectorStruct> grids, long realmUid, bool force = false) {
		// The duplicate check here is made on the whole grid list through IsRequestingGrids.
		if (!force && this.requestQueue.IsRequestingGrids(realmUid, grids)) {
			return this.requestQueue.GetRequest();
		}

		RealmSectorRequest task = new RealmSectorRequest(this, realmUid, grids);
		this.requestQueue.SetRequest(task);

		return task;
	}
	
	public RealmCache GetRealmCache(long realmUid) {
		// A non-positive uid is logged but still gets a cache.
		if (realmUid <= 0) {
			LogUtils.LogError("Realm uid is not valid! [realmUid=" + realmUid + "]");
		}
		
		RealmCache cache = null;

		if (this.realmCaches.TryGetValue(realmUid, out cache) == false) {
			cache = new RealmCache(realmUid);
			this.realmCaches.Add(realmUid, cache);
			/* Will start fetching realm information regardless of previous requests being executed. */
			cache.RequestRealm();
			// These subscriptions are made only when the cache is created, so each cache's events
			// are forwarded once.
			cache.RealmDataUpdateEvent += this.OnGridUpdate;
			cache.TerritoryUpdateEvent += this.OnTerritoryUpdate;
		}

		return cache;
	}

	private void OnGridUpdate(object sender, EventArgs e) {
		if (this.RealmGridUpdateEvent != null) {
			this.RealmGridUpdateEvent(sender, e);
		}
	}
	
	private void OnTerritoryUpdate(object sender, EventArgs e) {
		if (this.TerritoryUpdateEvent != null) {
			this.TerritoryUpdateEvent(sender, e);
		}
	}

	public void UpdateTerritoryTile(long realmUid, int tileX, int tileY, TerritoryTile tile) {
		RealmCache cache = GetRealmCache(realmUid);
		cache.UpdateTerritoryTile(tileX, tileY, tile);
	}

	/// <summary>
	/// Only the request queue is cleared; cached realms and sectors remain.
	/// </summary>
	public void Dispose() {
		this.requestQueue.Clear();
	}

	public static RealmController Get() {
		GameSession session = GameSession.GetCurrentSession();
		// Returns null when no game session is active.
		if (session == null) {
			return null;
		}
		
		return session.realmController;
	}
}

/* Event data for grid updates. */
public class RealmGridArgs : EventArgs {
	public readonly RealmGridData gridData;

	public RealmGridArgs(RealmGridData gridData) {
		this.gridData = gridData;
	}
}
