/*
 * Builds the base map of a loaded world as a grid of isometric chunk meshes, and sets up the
 * territory overlay by initialising the territory mesh manager with the same chunk size.
 * BuildWorldMap starts loading from the world map cache. Once the map is available, CreateChunks
 * instantiates one chunk object per grid cell and fills the texture atlas table. Chunks are then
 * either built a few per frame by a coroutine or, when delayChunkBuilds is set, built on demand by
 * BuildChunks, with chunkLoaded recording which chunks are done. loadStage tracks progress, and
 * SetLoaded raises WorldMapLoaded when the map is ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data.WorldMap;

using LibJsonSchema;

using MeltaTro.Data;

using UnityEngine;

public class WorldMapBuilder : MonoBehaviour {
	public TerritoryMeshManager territoryMeshManager;
	public GameObject chunkPrefab;
	public MeshFilter meshFilter;
	public float tileWidth = 50;
	public float tileHeight = 25;
	private const int chunkInitRate = 5; // max init operations per frame
	private int chunkWidth = 50;
	private int chunkHeight = 50;
	public int fadeTileWidth = 3;
	public float bufferSize = 1;
	/// <summary>
	/// Fraction of the atlas that one tile's texture covers on each side; 0.125 gives an 8 by 8
	/// atlas.
	/// </summary>
	private float textureTileSize = 0.125f;
	/// <summary>
	/// UV origin of each atlas cell, filled by GenerateTileTextureCoordinates and indexed by
	/// BuildChunkTile.
	/// </summary>
	private Vector2[] tileInfo;
	private int maximumTiles;
	private WorldLoadStage loadStage;
	private GameObject[,] worldChunkGameObjects;
	/// <summary>
	/// One flag per chunk, set once BuildChunks has built that chunk; it is only allocated in the
	/// delayed-build path.
	/// </summary>
	private bool[,] chunkLoaded;
	/// <summary>
	/// Shared build buffer that BuildChunks reuses for every chunk, resetting it after each mesh is
	/// applied.
	/// </summary>
	private WorldMapChunkBuffer chunkBuffer;

	/// <summary>
	/// When true, ApplyChunkMesh applies every chunk mesh in one frame instead of yielding.
	/// </summary>
	public bool ForceInitChunks {
		get;

		set;
	}

	/// <summary>
	/// When true, CreateChunks builds no chunk meshes up front and leaves that to BuildChunks for
	/// the grids passed in.
	/// </summary>
	public bool delayChunkBuilds = true;

	public event EventHandler WorldMapLoaded;

	public void Awake() {
		// Chunks are square, so both dimensions take the same grid tile size and replace the field
		// defaults.
		int size = WorldMapUtils.GetGridTileSize();
		chunkWidth = size;
		chunkHeight = size;
	}

	public bool IsWorldMapLoading() {
		return (loadStage != WorldLoadStage.Init && loadStage != WorldLoadStage.Loaded);
	}

	/// <summary>
	/// Returns true when loading has started or the map was already cached. Returns false outside
	/// the Init stage, when the cache is already loading, or when LoadWorldMap fails.
	/// </summary>
	public bool BuildWorldMap() {
		if (loadStage == WorldLoadStage.Init) {
			loadStage = WorldLoadStage.Loading;
			WorldMapCache cache = GameManager.Instance.InstanceManager.WorldMapCache;
			if (cache.WorldMap != null) {
				// World map already loaded
				GameManager.Instance.BookmarkManager.LoadBookmarksAsync(MeltaTro.Data.Player.GetCurrentPlayer());
				MessageQueue.Invoke(CreateChunks);
				return true;
			} else if (!cache.IsLoading()) {
				if (!cache.LoadWorldMap()) {
					LogUtils.LogError("Unable to load world map");
					return false;
				}
				// Chunk creation waits for the cache's WorldMapInit event, which calls
				// OnWorldMapInit.
				cache.WorldMapInit += OnWorldMapInit;
				return true;
			}
		}
		return false;
	}

	private void OnWorldMapInit(object sender, EventArgs e) {
		GameManager.Instance.BookmarkManager.LoadBookmarksAsync(MeltaTro.Data.Player.GetCurrentPlayer());
		CreateChunks(null, null);
	}

	private void CreateChunks(object sender, EventArgs e) {
		WorldMap worldMap = GameManager.Instance.InstanceManager.WorldMapCache.WorldMap;
		// The territory manager gets the same chunk size as the base map, so both use the same
		// grid coordinates.
		territoryMeshManager.InitialiseManager(worldMap.width, worldMap.height, chunkWidth, chunkHeight, tileWidth, tileHeight);
		worldChunkGameObjects = CreateChunkGameObjects();
		// Must run before any chunk build, because BuildChunkTile reads tileInfo and maximumTiles.
		GenerateTileTextureCoordinates();

		if (!delayChunkBuilds) {
			StartCoroutine(BuildChunksPerFrame(worldMap, worldChunkGameObjects));
		} else {
			// In the delayed path the edge fade mesh is made now, and the map is reported as
			// loaded before any chunk mesh exists.
			meshFilter.mesh = MeshUtils.GenerateMapEdgeFade(worldMap.width, worldMap.height, tileWidth, tileHeight, bufferSize, fadeTileWidth);
			chunkLoaded = new bool[worldChunkGameObjects.GetLength(0), worldChunkGameObjects.GetLength(1)];
			SetLoaded();
		}
	}

	/// <summary>
	/// Recreates every chunk object and clears all loaded flags, so the next BuildChunks call
	/// rebuilds the visible chunks from scratch.
	/// </summary>
	public void ResetChunks() {
		if (worldChunkGameObjects == null) {
			return;
		}

		// Destroy all chunk objects
		int width = worldChunkGameObjects.GetLength(0);
		int height = worldChunkGameObjects.GetLength(1);

		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				Destroy(worldChunkGameObjects[x, y]);
			}
		}

		// Create new chunk objects
		worldChunkGameObjects = CreateChunkGameObjects();

		// Reset loaded state
		chunkLoaded = new bool[worldChunkGameObjects.GetLength(0), worldChunkGameObjects.GetLength(1)];
	}

	/// <summary>
	/// Builds only the listed chunks that are in range and not yet loaded. The Init and null
	/// chunkLoaded check makes this a no-op unless the delayed path in CreateChunks has run.
	/// </summary>
	public void BuildChunks(IList<RealmVectorStruct> grids) {
		if (loadStage == WorldLoadStage.Init || chunkLoaded == null) {
			return;
		}

		// Use a single instance and reuse it
		if (chunkBuffer == null) {
			// The submesh count equals the number of materials on the prefab's renderer, so each
			// material gets its own submesh.
			int subMeshCount = chunkPrefab.GetComponent<MeshRenderer>().sharedMaterials.Length;
			chunkBuffer = new WorldMapChunkBuffer(chunkWidth, chunkHeight, subMeshCount);
		}

		WorldMap worldMap = GameManager.Instance.InstanceManager.WorldMapCache.WorldMap;

		if (worldMap == null) {
			// Currently we wait for the world map controller to pre load data
			return;
		}

		for (int i = 0; i < grids.Count; ++i) {
			RealmVectorStruct grid = grids[i];

			// out of bounds, skip grid
			if (grid.x < 0 || grid.x >= chunkLoaded.GetLength(0) || grid.y < 0 || grid.y >= chunkLoaded.GetLength(1)) {
				continue;
			}

			if (!chunkLoaded[grid.x, grid.y]) {
				int offsetX = grid.x * chunkWidth;
				int offsetZ = grid.y * chunkHeight;

				for (int x = 0; x < chunkWidth; x++) {
					for (int z = 0; z < chunkHeight; z++) {
						int tileX = offsetX + x;
						int tileZ = offsetZ + z;
						// The tile is fetched by world coordinates but placed in the buffer at
						// local coordinates (x, z), because each chunk object is already
						// positioned at its chunk origin.
						BuildChunkTile(chunkBuffer, tileX - offsetX, tileZ - offsetZ, worldMap.GetTile(tileX, tileZ));
					}
				}

				GameObject chunkGameObject = worldChunkGameObjects[grid.x, grid.y];
				chunkBuffer.ApplyToMesh(chunkGameObject.GetComponent<MeshFilter>().mesh, chunkGameObject.GetComponent<MeshRenderer>());
				chunkBuffer.Reset();

				// A loaded chunk is never built again until ResetChunks clears the flags.
				chunkLoaded[grid.x, grid.y] = true;
			}
		}
	}

	private IEnumerator BuildChunksPerFrame(WorldMap worldMap, GameObject[,] worldChunkGameObjects) {
		// The ceiling keeps a partial chunk at the edge; for example, a 1020-tile-wide map with
		// 50-tile chunks gives 21 columns.
		int arrayWidth = (int)Mathf.Ceil((float)worldMap.width / chunkWidth);
		int arrayHeight = (int)Mathf.Ceil((float)worldMap.height / chunkHeight);
		int subMeshCount = chunkPrefab.GetComponent<MeshRenderer>().sharedMaterials.Length;
		WorldMapChunkBuffer chunk = new WorldMapChunkBuffer(chunkWidth, chunkHeight, subMeshCount);
		loadStage = WorldLoadStage.Loading;
		int count = 0;

		for (int chunkX = 0; chunkX < arrayWidth; chunkX++) {
			for (int chunkZ = 0; chunkZ < arrayHeight; chunkZ++) {
				int chunkOffsetX = chunkX * chunkWidth;
				int chunkOffsetZ = chunkZ * chunkHeight;

				for (int x = 0; x < chunkWidth; x++) {
					for (int z = 0; z < chunkHeight; z++) {
						int tileX = chunkOffsetX + x;
						int tileZ = chunkOffsetZ + z;
						BuildChunkTile(chunk, tileX - chunkOffsetX, tileZ - chunkOffsetZ, worldMap.GetTile(tileX, tileZ));
					}
				}

				GameObject chunkGameObject = worldChunkGameObjects[chunkX, chunkZ];
				chunk.ApplyToMesh(chunkGameObject.GetComponent<MeshFilter>().mesh, chunkGameObject.GetComponent<MeshRenderer>());
				chunk.Reset();

				count++;
				// With chunkInitRate 5, the coroutine yields after every fifth chunk, which
				// spreads the work over several frames.
				if (count >= chunkInitRate) {
					count = 0;
					yield return null;
				}
			}
		}

		meshFilter.mesh = MeshUtils.GenerateMapEdgeFade(worldMap.width, worldMap.height, tileWidth, tileHeight, bufferSize, fadeTileWidth);
		SetLoaded();
	}

	private void BuildAllChunks(WorldMap worldMap, GameObject[,] worldChunkGameObjects) {
		int arrayWidth = (int)Mathf.Ceil((float)worldMap.width / chunkWidth);
		int arrayHeight = (int)Mathf.Ceil((float)worldMap.height / chunkHeight);
		int subMeshCount = chunkPrefab.GetComponent<MeshRenderer>().sharedMaterials.Length;
		WorldMapChunkBuffer chunk = new WorldMapChunkBuffer(chunkWidth, chunkHeight, subMeshCount);
		// Built synchronously in one call; the stage passes from Init straight to Loaded through
		// SetLoaded.
		loadStage = WorldLoadStage.Init;

		for (int chunkX = 0; chunkX < arrayWidth; chunkX++) {
			for (int chunkZ = 0; chunkZ < arrayHeight; chunkZ++) {
				int chunkOffsetX = chunkX * chunkWidth;
				int chunkOffsetZ = chunkZ * chunkHeight;

				for (int x = 0; x < chunkWidth; x++) {
					for (int z = 0; z < chunkHeight; z++) {
						int tileX = chunkOffsetX + x;
						int tileZ = chunkOffsetZ + z;
						BuildChunkTile(chunk, tileX - chunkOffsetX, tileZ - chunkOffsetZ, worldMap.GetTile(tileX, tileZ));
					}
				}

				GameObject chunkGameObject = worldChunkGameObjects[chunkX, chunkZ];
				chunk.ApplyToMesh(chunkGameObject.GetComponent<MeshFilter>().mesh, chunkGameObject.GetComponent<MeshRenderer>());
				chunk.Reset();
			}
		}

		meshFilter.mesh = MeshUtils.GenerateMapEdgeFade(worldMap.width, worldMap.height, tileWidth, tileHeight, bufferSize, fadeTileWidth);
		SetLoaded();
	}

	private GameObject[,] CreateChunkGameObjects() {
		WorldMap worldMap = GameManager.Instance.InstanceManager.WorldMapCache.WorldMap;
		int arrayWidth = (int)Mathf.Ceil((float)worldMap.width / chunkWidth);
		int arrayHeight = (int)Mathf.Ceil((float)worldMap.height / chunkHeight);
		GameObject[,] worldChunkGameObjects = new GameObject[arrayWidth, arrayHeight];
		float width = chunkWidth * tileWidth;
		float depth = chunkHeight * tileHeight;

		for (int chunkX = 0; chunkX < arrayWidth; chunkX++) {
			for (int chunkZ = 0; chunkZ < arrayHeight; chunkZ++) {
				// Chunk cells are laid out isometrically. For example, chunk (2, 1) with 50-tile
				// chunks and tile sizes 50 by 25 gets x = 1 and z = 3, so it is placed at (2500,
				// 0, 3750) from the builder. TerritoryMeshManager.SpawnChunk uses the same layout.
				int z = chunkZ + chunkX;
				int x = chunkX - chunkZ;
				Vector3 position = new Vector3(x * width, 0, z * depth);
				GameObject chunk = Instantiate(chunkPrefab, transform.position + position, Quaternion.identity, transform);
				worldChunkGameObjects[chunkX, chunkZ] = chunk;
			}
		}
		return worldChunkGameObjects;
	}

	private void WorldMapInit(object sender, System.EventArgs e) {
		// The event sender carries the chunk array; the stage goes back to Init until
		// ApplyChunkMesh finishes and calls SetLoaded.
		WorldMapChunk[,] worldMapChunks = sender as WorldMapChunk[,];
		loadStage = WorldLoadStage.Init;
		StartCoroutine(ApplyChunkMesh(worldMapChunks));
		WorldMap worldMap = GameManager.Instance.InstanceManager.WorldMapCache.WorldMap;
		meshFilter.mesh = MeshUtils.GenerateMapEdgeFade(worldMap.width, worldMap.height, tileWidth, tileHeight, bufferSize, fadeTileWidth);
	}

	private IEnumerator ApplyChunkMesh(WorldMapChunk[,] worldMapChunks) {
		int count = 0;
		// foreach walks the 2D array in row-major order, applying one chunk mesh per step.
		foreach (WorldMapChunk worldMapChunk in worldMapChunks) {
			count++;
			worldMapChunk.ApplyMesh();
			if (!ForceInitChunks && count >= chunkInitRate) {
				count = 0;
				yield return null;
			}
		}
		SetLoaded();
	}

	private void SetLoaded() {
		loadStage = WorldLoadStage.Loaded;
		// The event is raised through the message queue rather than directly.
		MessageQueue.Invoke(WorldMapLoaded);
	}

	/// <summary>
	/// Instantiates a chunk object per cell with the same isometric layout, and wraps each mesh in
	/// a WorldMapChunk instead of storing the game objects.
	/// </summary>
	private WorldMapChunk[,] CreateChunks() {
		WorldMap worldMap = GameManager.Instance.InstanceManager.WorldMapCache.WorldMap;
		int arrayWidth = (int)Mathf.Ceil((float)worldMap.width / chunkWidth);
		int arrayHeight = (int)Mathf.Ceil((float)worldMap.height / chunkHeight);
		WorldMapChunk[,] worldMapChunks = new WorldMapChunk[arrayWidth, arrayHeight];
		float width = chunkWidth * tileWidth;
		float depth = chunkHeight * tileHeight;
		int subMeshCount = chunkPrefab.GetComponent<MeshRenderer>().sharedMaterials.Length;
		for (int chunkX = 0; chunkX < arrayWidth; chunkX++) {
			for (int chunkZ = 0; chunkZ < arrayHeight; chunkZ++) {
				int z = chunkZ + chunkX;
				int x = chunkX - chunkZ;
				Vector3 position = new Vector3(x * width, 0, z * depth);
				GameObject chunk = Instantiate(chunkPrefab, transform.position + position, Quaternion.identity, transform);
				worldMapChunks[chunkX, chunkZ] = new WorldMapChunk(chunk.GetComponent<MeshFilter>().mesh, chunkWidth, chunkHeight, subMeshCount);
			}
		}
		return worldMapChunks;
	}

	public WorldLoadStage GetLoadStage() {
		return loadStage;
	}

	public bool IsWorldMapLoaded() {
		return (loadStage == WorldLoadStage.Loaded);
	}

	private void GenerateTileTextureCoordinates() {
		// With textureTileSize 0.125 this gives 8 tiles per side and 64 atlas cells.
		int tilesPerSide = Mathf.RoundToInt(1 / textureTileSize);
		maximumTiles = (byte)(tilesPerSide * tilesPerSide);
		tileInfo = new Vector2[maximumTiles];
		int tile = 0;
		// Rows are listed from the top of the atlas down: tile 0 is (0, 0.875), tile 7 is (0.875,
		// 0.875) and tile 8 is (0, 0.75).
		for (int z = tilesPerSide - 1; z >= 0; z--) {
			for (int x = 0; x < tilesPerSide; x++) {
				tileInfo[tile] = new Vector2(x * textureTileSize, z * textureTileSize);
				tile++;
			}
		}
	}

	/// <summary>
	/// Returns the left corner of the tile's diamond, one tile width left of the centre; tile (3,
	/// 1) gives (w, 0, 5h). Positions are relative to the builder and do not include its transform.
	/// </summary>
	public Vector3 GetTileLeft(int x, int z) {
		// Isometric projection. Tile (3,1) gives isoRow = 4 and isoColumn = 2, so the centre is at (2w,
		// 0, 5h).
		int isoRow = z + x;
		int isoColumn = x - z;
		return new Vector3((isoColumn - 1) * tileWidth, 0, (isoRow + 1) * tileHeight);
	}

	/// <summary>
	/// Right corner of the diamond, one tile width right of the centre; tile (3, 1) gives (3w, 0,
	/// 5h).
	/// </summary>
	public Vector3 GetTileRight(int x, int z) {
		int isoRow = z + x;
		int isoColumn = x - z;
		return new Vector3((isoColumn + 1) * tileWidth, 0, (isoRow + 1) * tileHeight);
	}

	/// <summary>
	/// Top corner of the diamond, one tile height above the centre; tile (3, 1) gives (2w, 0, 6h).
	/// </summary>
	public Vector3 GetTileTop(int x, int z) {
		int isoRow = z + x;
		int isoColumn = x - z;
		return new Vector3((isoColumn) * tileWidth, 0, (isoRow + 2) * tileHeight);
	}

	/// <summary>
	/// Bottom corner of the diamond, one tile height below the centre; tile (3, 1) gives (2w, 0,
	/// 4h).
	/// </summary>
	public Vector3 GetTileBottom(int x, int z) {
		int isoRow = z + x;
		int isoColumn = x - z;
		return new Vector3((isoColumn) * tileWidth, 0, isoRow * tileHeight);
	}

	public Vector3 GetTileCenter(int x, int z) {
		int isoRow = z + x;
		int isoColumn = x - z;
		return new Vector3((isoColumn) * tileWidth, 0, (isoRow + 1) * tileHeight);
	}

	/// <summary>
	/// Splits a tile value into a texture index and an atlas cell. With 64 cells, tile 70 gives
	/// texture index 1 and cell 6, whose UV origin is (0.75, 0.875). The cell is then built at the
	/// tile's local isometric column and row.
	/// </summary>
	private void BuildChunkTile(WorldMapChunkBuffer chunk, int x, int z, int tile) {
		int isoRow = z + x;
		int isoColumn = x - z;
		int textureIndex = tile / maximumTiles;
		while (tile >= maximumTiles) {
			tile -= maximumTiles;
		}
		Vector2 textureCoord = tileInfo[tile];
		chunk.Build(isoColumn, isoRow, textureIndex, tileWidth, tileHeight, textureTileSize, textureCoord);
	}
}
