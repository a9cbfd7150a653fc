/// <summary>
/// The territory of one realm grid: a tile for each position of the grid, row by row (index =
/// localY * RealmGridSize + localX). Tiles as received are shared and immutable; a tile that
/// changes is replaced with an instance of its own.
/// </summary>
public class TerritoryChunk
{
	public readonly int gridX;
	public readonly int gridY;
	private readonly TerritoryTile[] tiles;

	public TerritoryChunk(int gridX, int gridY, TerritoryTile[] tiles)
	{
		this.gridX = gridX;
		this.gridY = gridY;
		this.tiles = tiles;
	}

	public TerritoryTile GetTerritory(int localX, int localY)
	{
		int index = GetIndex(localX, localY);
		return index < 0 ? null : tiles[index];
	}

	public TerritoryTile GetTerritoryByIndex(int index)
	{
		return tiles[index];
	}

	public void SetTerritory(int localX, int localY, TerritoryTile tile)
	{
		int index = GetIndex(localX, localY);
		if (index >= 0)
		{
			tiles[index] = tile;
		}
	}

	/// <summary>
	/// Takes a realm tile position; positions outside this grid are ignored.
	/// </summary>
	public void SetLocked(int tileX, int tileY, bool locked)
	{
		int localX = tileX - gridX * RealmController.RealmGridSize;
		int localY = tileY - gridY * RealmController.RealmGridSize;
		TerritoryTile tile = GetTerritory(localX, localY);
		if (tile == null)
		{
			return;
		}
		TerritoryTileInstance instance = tile.IsImmutable() ? tile.ToInstance() : (TerritoryTileInstance)tile;
		instance.SetLocked(locked);
		SetTerritory(localX, localY, instance);
	}

	private int GetIndex(int localX, int localY)
	{
		int size = RealmController.RealmGridSize;
		if (localX < 0 || localY < 0 || localX >= size || localY >= size)
		{
			return -1;
		}
		return localY * size + localX;
	}
}
