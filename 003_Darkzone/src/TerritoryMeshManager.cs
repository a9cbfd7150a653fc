using System;
using System.Collections.Generic;
using UnityEngine;
using MeltaTro.Data;

/// <summary>
/// Handles all mesh processing and data for territory meshes within a given world
/// </summary>
public class TerritoryMeshManager : MonoBehaviour {
	public GameObject territoryChunkPrefab;

	/// <summary>
	/// The manager should be disabled, while generation data is initialised, for example 
	/// </summary>
	private MeshManagerState meshManagerState = MeshManagerState.Disabled;

	private int chunkWidthTiles;

	private int chunkHeightTiles;

	private int worldWidthChunks;

	private int worldHeightChunks;

	private TerritoryTile[,] worldTerritoryTiles;

	private List<TerritoryMeshObject> worldTerritoryObjects;

	private Vector2 tileSize = Vector2.zero;

	/// <summary>
	/// Height offset to render the territory on.
	/// </summary>
	public float territoryHeightOffset = 0.5f;

	#region Data management

	private List<TerritoryGrid> territoryGrids;

	private bool dirty;

	private float nextBuildTime;

	private long activeRealmUid = -1;

	#endregion Data management

	#region Memory Pooling

	/// <summary>
	/// Mesh manager state data used to perform the mesh construction with an easier to read API
	/// </summary>
	private MeshData territoryMeshData;

	/// <summary>
	/// The maximum number of territory chunk objects we can have active at once
	/// </summary>
	private const int maxTerritoryChunks = 6;

	#endregion Memory Pooling

	/// <summary>
	/// Initialises some mesh cached data ready for when we receive the grid data
	/// </summary>
	/// <param name="worldWidthTiles"></param>
	/// <param name="worldHeightTiles"></param>
	/// <param name="chunkWidthTiles"></param>
	/// <param name="chunkHeightTiles"></param>
	public void InitialiseManager(int worldWidthTiles, int worldHeightTiles, int chunkWidthTiles, int chunkHeightTiles, float tileWidth, float tileHeight) {
		// Only logs and carries on. A 50x50 chunk is 2500 tiles, which passes; anything over 4000
		// tiles per chunk still initialises.
		if ((chunkWidthTiles * chunkHeightTiles) > 4000) {
			LogUtils.LogError("World chunk size exceeds maximum dimensions territory mesh can safely handle!");
		}

		this.chunkWidthTiles = chunkWidthTiles;
		this.chunkHeightTiles = chunkHeightTiles;

		// Compute chunks that make up world
		worldWidthChunks = worldWidthTiles / chunkWidthTiles;
		// Integer division drops any partial chunk at the far edge. For example, 130 tiles / 50 =
		// 2 chunks. Every bounds check below uses these counts.
		worldHeightChunks = worldHeightTiles / chunkHeightTiles;

		// Cache tile size info
		tileSize.x = tileWidth;
		tileSize.y = tileHeight;

		// Initialise world data
		worldTerritoryTiles = new TerritoryTile[worldWidthTiles, worldHeightTiles];
		// The capacity matches the pool cap. SpawnChunk recycles objects once the count reaches
		// maxTerritoryChunks, so the list does not grow past it.
		worldTerritoryObjects = new List<TerritoryMeshObject>(maxTerritoryChunks);
		territoryGrids = new List<TerritoryGrid>();

		// Finally, set the manager state to be running
		meshManagerState = MeshManagerState.Running;
	}

	/// <summary>
	/// Toggles the mesh builder to stop executing
	/// </summary>
	/// <param name="paused"></param>
	public void SetPaused(bool paused) {
		// Only process if we were not previously disabled
		if (meshManagerState == MeshManagerState.Disabled) {
			return;
		}

		// Set new paused state
		meshManagerState = paused ? MeshManagerState.Paused : MeshManagerState.Running;

		// Builds skipped while paused run on the next update
		if (!paused) {
			dirty = true;
		}
	}

	/// <summary>
	/// Returns true if the chunk grid for the chunk coords specified has been received
	/// </summary>
	private bool IsReceived(int chunkX, int chunkZ) {
		// This depends on SetRealmUid having been called; activeRealmUid starts at -1.
		RealmCache realmCache = RealmController.Get().GetRealmCache(activeRealmUid);
		return (realmCache.GetGridData(chunkX, chunkZ) != null);
	}

	/// <summary>
	/// Set the active realm
	/// </summary>
	/// <param name="realmUid"></param>
	public void SetRealmUid(long realmUid) {
		activeRealmUid = realmUid;
	}

	/// <summary>
	/// Build only the dirty chunks in the given structure
	/// </summary>
	/// <param name="grids"></param>
	public void BuildChunks(IList<RealmVectorStruct> grids) {
		if (meshManagerState != MeshManagerState.Running) {
			return;
		}

		// Only grids that already have a TerritoryGrid (their chunk was received) are built. A
		// grid with no mesh object is built even when it is not dirty.
		foreach (RealmVectorStruct grid in grids) {
			TerritoryMeshObject meshObject = GetMeshObject(grid.x, grid.y);
			TerritoryGrid territoryGrid = GetTerritoryGrid(grid.x, grid.y);

			if (territoryGrid != null) {
				// Display missing grids if they are dirty
				if (territoryGrid.IsDirty() || meshObject == null) {
					// Build the new chunk
					BuildDirtyChunk(grid.x, grid.y);
					// Cleared after the build, so the grid is skipped until a chunk or tile event
					// marks it dirty again.
					territoryGrid.SetDirty(false);
				}
			}
		}

		dirty = false;
	}

	private void BuildDirtyChunk(int x, int y) {
		// Spawn must come first, because BuildChunk logs an error and returns when no mesh object
		// exists. Spawning may move the pooled object furthest from the camera.
		SpawnChunk(x, y);
		BuildChunk(x, y);
	}

	/// <summary>
	/// Called when a territory chunk has been received
	/// </summary>
	/// <param name="territoryChunk"></param>
	public void ChunkArrivedEvent(TerritoryChunk territoryChunk) {
		// Order matters. Register the grid and mark its neighbours first, then copy its tiles into
		// the world array, and only then schedule the build.
		HandleTerritoryChunkReceived(territoryChunk);
		UpdateChunk(territoryChunk);
		QueueDelayedBuild();
	}

	/// <summary>
	/// Called when a territory tile has been updated
	/// </summary>
	/// <param name="updatedTile"></param>
	/// <param name="worldXPosition"></param>
	/// <param name="worldZPosition"></param>
	public void TileUpdatedEvent(TerritoryTile updatedTile, int worldXPosition, int worldZPosition) {
		// Update all dirty grids
		HandleTerritoryTileUpdated(updatedTile, worldXPosition, worldZPosition);

		// Update cached tiles
		UpdateTile(updatedTile, worldXPosition, worldZPosition);

		QueueDelayedBuild();
	}

	private void QueueDelayedBuild() {
		dirty = true;
		// Debounces bursts of events. Each event pushes the build 0.2s further out, so a steady
		// stream of updates delays it.
		nextBuildTime = Time.time + 0.2f;
	}

	private void Update() {
		// Only process if we are running
		if (meshManagerState != MeshManagerState.Running) {
			return;
		}

		float currentTime = Time.time;

		// Build dirty data to mesh
		if (dirty && currentTime > nextBuildTime) {
			// Cleared before building, so events raised during the build queue another pass.
			dirty = false;

			WorldMapController worldMapController = WorldMapController.Get();

			if (worldMapController.IsActive()) {
				RealmCache realmCache = RealmController.Get().GetRealmCache(worldMapController.GetCurrentRealmId());
				// Only grids inside the camera bounds are built. Dirty grids off screen stay dirty
				// until they come into view.
				RealmVectorStruct[] visibleGrids = realmCache.GetVisibleGrids(worldMapController.GetCameraTileBoundsA(), worldMapController.GetCameraTileBoundsB());
				BuildChunks(visibleGrids);
			}
		}
	}

	/// <summary>
	/// Cleans the mesh data, this does not reallocate memory for any mesh manager data however
	/// </summary>
	public void ClearMeshData() {
		// Clear reusable memory
		territoryMeshData = null;
		// A null territoryMeshData is recreated lazily by BuildChunk.
		territoryGrids.Clear();

		// Free meshes
		foreach (TerritoryMeshObject chunk in worldTerritoryObjects) {
			MeshFilter meshFilter = chunk.GetMeshFilter();

			if (meshFilter != null) {
				// MeshFilter.mesh holds a per-object mesh instance that destroying the GameObject
				// does not free, so it is destroyed explicitly.
				Destroy(meshFilter.mesh);
			}

			Destroy(chunk.gameObject);
		}

		// Clear up for re-alloc
		worldTerritoryObjects.Clear();
	}

	#region Data management

	private TerritoryGrid GetTerritoryGrid(int x, int y) {
		foreach (TerritoryGrid territoryGrid in territoryGrids) {
			if (territoryGrid.x == x && territoryGrid.y == y) {
				return territoryGrid;
			}
		}

		return null;
	}

	private void AddTerritoryGrid(int x, int y) {
		if (HasTerritoryGrid(x, y)) {
			return;
		}

		territoryGrids.Add(new TerritoryGrid(x, y));
	}

	private bool HasTerritoryGrid(int x, int y) {
		return (GetTerritoryGrid(x, y) != null);
	}

	private void MarkTerritoryGridDirty(int x, int y) {
		TerritoryGrid territoryGrid = GetTerritoryGrid(x, y);

		if (territoryGrid != null) {
			territoryGrid.SetDirty(true);
		}
	}

	#endregion Data management

	#region Event Handling

	private void HandleTerritoryChunkReceived(TerritoryChunk territoryChunk) {
		AddTerritoryGrid(territoryChunk.gridX, territoryChunk.gridY);

		// Mark local chunks as dirty
		for (int chunkX = (territoryChunk.gridX - 1); chunkX < territoryChunk.gridX + 2; chunkX++) {
			for (int chunkZ = (territoryChunk.gridY - 1); chunkZ < territoryChunk.gridY + 2; chunkZ++) {
				if (chunkX > -1 && chunkX < worldWidthChunks && chunkZ > -1 && chunkZ < worldHeightChunks) {
					TerritoryGrid territoryGrid = GetTerritoryGrid(chunkX, chunkZ);

					if (territoryGrid != null) {
						// A clean neighbour first has its tiles reloaded from the realm cache.
						// Grids that are already dirty are skipped.
						if (territoryGrid.IsDirty() == false) { // Handle old data
							RealmCache realmCache = RealmController.Get().GetRealmCache(activeRealmUid);
							RealmGridData gridData = realmCache.GetGridData(chunkX, chunkZ);

							if (gridData != null) {
								UpdateChunk(gridData.territory);
							}
						}

						territoryGrid.SetDirty(true);
					}
				}
			}
		}
	}

	private void HandleTerritoryTileUpdated(TerritoryTile updatedTile, int updateTileX, int updateTileZ) {
		// Handle updated grid
		int gridX = Mathf.FloorToInt((float)updateTileX / chunkWidthTiles);
		int gridY = Mathf.FloorToInt((float)updateTileZ / chunkHeightTiles);

		// Sanity check the grid exists
		if (IsReceived(gridX, gridY) == false) {
			LogUtils.LogWarning("Tile updated, but grid has not been received");
			return;
		}

		int localTileX = updateTileX - (gridX * chunkWidthTiles);
		int localTileZ = updateTileZ - (gridY * chunkHeightTiles);

		// A tile on a chunk edge or corner also dirties the adjacent chunks. With a width of 50,
		// local X 0 is the left edge and 49 is the right edge.
		MarkTerritoryGridDirty(gridX, gridY);

		// Handle border updates
		//TOP
		if (localTileZ == chunkHeightTiles - 1 && gridY < worldHeightChunks - 1) { // Z mid
			MarkTerritoryGridDirty(gridX, gridY + 1);
		}
		if (localTileZ == chunkHeightTiles - 1 && localTileX == 0 && gridY < worldHeightChunks - 1) { // Z top, X 0
			if (gridX > 0) {
				MarkTerritoryGridDirty(gridX - 1, gridY + 1);
			}
		}
		if (localTileZ == chunkHeightTiles - 1 && localTileX == chunkWidthTiles - 1 && gridY < worldHeightChunks - 1) { // Z top, X max
			if (gridX < worldWidthChunks - 1) {
				MarkTerritoryGridDirty(gridX + 1, gridY + 1);
			}
		}
		//LEFT + RIGHT
		if (localTileX == 0) { // X left
			if (gridX > 0) {
				MarkTerritoryGridDirty(gridX - 1, gridY); // Left chunk
			}
		}
		if (localTileX == chunkWidthTiles - 1) { // X right
			if (gridX < worldWidthChunks - 1) {
				MarkTerritoryGridDirty(gridX + 1, gridY); // Right chunk
			}
		}
		//BOTTOM
		if (localTileZ == 0) { // Z bottom
			if (localTileX == 0) {
				if (gridX > 0 && gridY > 0) {
					MarkTerritoryGridDirty(gridX - 1, gridY - 1);
				}
			}
			if (localTileX == chunkWidthTiles - 1) {
				if (gridX < worldWidthChunks - 1 && gridY > 0) {
					MarkTerritoryGridDirty(gridX + 1, gridY - 1);
				}
			}
			if (gridY > 0) {
				MarkTerritoryGridDirty(gridX, gridY - 1);
			}
		}
	}

	#endregion Event Handling

	#region Mesh object management

	/// <summary>
	/// Gets the mesh object containing the chunk data with the specified grid coords
	/// </summary>
	private TerritoryMeshObject GetMeshObject(int chunkX, int chunkZ) {
		int size = worldTerritoryObjects.Count;

		for (int i = 0; i < size; ++i) {
			TerritoryMeshObject meshObject = worldTerritoryObjects[i];

			if (meshObject.chunkX == chunkX && meshObject.chunkZ == chunkZ) {
				return meshObject;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the mesh object that has the largest distance from the provided chunk coord
	/// </summary>
	/// <returns>The furthest mesh object.</returns>
	/// <param name="chunkX">Chunk x.</param>
	/// <param name="chunkZ">Chunk z.</param>
	private TerritoryMeshObject GetFurthestMeshObject(int chunkX, int chunkZ) {
		TerritoryMeshObject meshObject = null;
		float distance = 0.0f;

		Vector2 chunk = new Vector2(chunkX, chunkZ);

		for (int i = 0; i < worldTerritoryObjects.Count; ++i) {
			TerritoryMeshObject arrayMeshObject = worldTerritoryObjects[i];

			// Measure distance
			float newDistance = Vector2.Distance(chunk, new Vector2(arrayMeshObject.chunkX, arrayMeshObject.chunkZ));

			// Select furthest object based on euclidean distance
			if (meshObject == null || newDistance > distance) {
				distance = newDistance;
				meshObject = arrayMeshObject;
			}
		}

		return meshObject;
	}

	#endregion Mesh object management

	#region Mesh generation

	private void SpawnChunk(int chunkX, int chunkZ) {
		// Check if the chunk already exists
		if (GetMeshObject(chunkX, chunkZ) != null) {
			return;
		}

		float width = chunkWidthTiles * tileSize.x;
		float height = chunkHeightTiles * tileSize.y;
		// Isometric layout. Chunk (2,1) gives x = 1 and z = 3, which are then scaled by the
		// chunk's world width and height.
		int z = chunkZ + chunkX;
		int x = chunkX - chunkZ;

		Vector3 position = new Vector3(x * width, territoryHeightOffset, z * height);

		// When the pool is full, the object furthest from the camera is reused instead of
		// instantiating a new one.
		if (worldTerritoryObjects.Count >= maxTerritoryChunks) {
			// Use camera grid position if it exists, else just use the chunkX and chunkZ
			// (don't rely on camera too much, as camera determines visibility = if we render a chunk unknowing to the camera, our get mesh object
			// will return null, if we rely on that logic to construct our output buffers for readback..)
			RealmVectorStruct cameraTile = GetCameraGrid();

			// Falls back to the target chunk only when both camera coordinates are negative.
			if (cameraTile.x < 0 && cameraTile.y < 0) {
				LogUtils.LogWarning("Invalid camera tile");
				cameraTile = new RealmVectorStruct(chunkX, chunkZ);
			}

			// Reuse furthest chunk
			TerritoryMeshObject oldMeshObject = GetFurthestMeshObject(cameraTile.x, cameraTile.y);

			if (oldMeshObject == null) {
				LogUtils.LogError("Unable to remove a mesh object based on distance.");
			} else {
				// The reused object keeps its old mesh until BuildChunk regenerates it. The
				// position is relative to this manager's transform.
				oldMeshObject.gameObject.transform.position = transform.position + position;
				oldMeshObject.SetPosition(chunkX, chunkZ);
				return;
			}
		}

		// Create new chunk
		GameObject chunk = Instantiate(territoryChunkPrefab, transform.position + position, Quaternion.identity, transform);
		worldTerritoryObjects.Add(new TerritoryMeshObject(chunk, chunkX, chunkZ));
	}

	/// <summary>
	/// Used to store chunk in world
	/// </summary>
	/// <param name="applyChunk"></param>
	private void UpdateChunk(TerritoryChunk applyChunk) {
		// Chunk tiles are row-major, with Z outer and X inner. Index = localZ * chunkWidthTiles +
		// localX, so local (3,1) with width 50 is index 53.
		int tileX = chunkWidthTiles * applyChunk.gridX;
		int tileZ = chunkHeightTiles * applyChunk.gridY;

		// For each chunk tile get tile offset,
		int chunkIndex = 0;
		int maxZ = tileZ + chunkHeightTiles;
		int maxX = tileX + chunkWidthTiles;

		// Loop from z -> z+h
		for (int z = tileZ; z < maxZ; z+=1) {
			// Loop from x -> x+w
			for (int x = tileX; x < maxX; x+=1) {
				// Get chunk index
				// Update world data
				worldTerritoryTiles[x, z] = applyChunk.GetTerritoryByIndex(chunkIndex);

				// increment chunk
				chunkIndex++;
			}
		}
	}

	/// <summary>
	/// Used to store a single tile update
	/// </summary>
	/// <param name="tile"></param>
	private void UpdateTile(TerritoryTile tile, int x, int z) {
		worldTerritoryTiles[x, z] = tile;
	}

	/// <summary>
	/// Build a chunk of tiles
	/// </summary>
	private void BuildChunk(int chunkX, int chunkZ) {
		// Guards the worldTerritoryTiles indexing done by the generator.
		if (chunkX < 0 || chunkX >= worldWidthChunks || chunkZ < 0 || chunkZ >= worldHeightChunks) {
			LogUtils.LogError("Trying to build a territory chunk which is out of bounds!");
			return;
		}

		TerritoryMeshObject meshObject = GetMeshObject(chunkX, chunkZ);

		if (meshObject == null) {
			RealmVectorStruct cameraGrid = GetCameraGrid();
			LogUtils.LogError("Trying to build a territory chunk which has not been activated! Grid: (" + chunkX + ", " + chunkZ +
				") Camera Grid: (" + cameraGrid.x + ", " + cameraGrid.y + ")");
			return;
		}

		// Convert chunk coord to tile origin coord
		int tileX = chunkX * chunkWidthTiles;
		int tileZ = chunkZ * chunkHeightTiles;

		// Create mesh data that will be used in mesh construction
		if (territoryMeshData == null) {
			// One buffer is shared by all chunks and reset after each build.
			territoryMeshData = new MeshData(TerritoryMeshGenerator.TerritorySubMeshCount);
		}

		// Construct mesh chunk
		MeshFilter meshFilter = meshObject.GetMeshFilter();
		TerritoryMeshGenerator.GenerateTerritoryMeshBuffered(meshFilter.mesh, territoryMeshData,
			worldTerritoryTiles, tileX, tileZ, chunkWidthTiles, chunkHeightTiles, tileSize);

		// Mesh chunk construction complete, clean mesh data
		territoryMeshData.Reset();
	}

	private RealmVectorStruct GetCameraGrid() {
		RealmVectorStruct cameraTile = WorldMapController.Get().GetCameraTile();

		// Unscale pre rendered camera tile the number of tiles to the chunk grid
		int x = (int)(cameraTile.x * RealmController.RealmGridSizeInverted);
		int y = (int)(cameraTile.y * RealmController.RealmGridSizeInverted);

		return new RealmVectorStruct(x, y);
	}

	#endregion Mesh generation

	#region MeshManagerState enum

	/// <summary>
	/// TerritoryMeshManager state
	/// </summary>
	private enum MeshManagerState {
		Disabled, Running, Paused
	}

	#endregion MeshManagerState enum

}
