/*
 * Builds the list of grid cells to load around a center, ordered from the center outward ring by
 * ring. Ring i adds the four side cells at distance i, then the cells on each edge between a side
 * cell and its corners, then the four corners, so a full sector is a square of side 2·size+1
 * holding (2·size+1)² cells. Cells outside the realm bounds are skipped, and a repeated cell logs
 * a warning and is not added again.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data.WorldMap;

public class RealmSector
{
	private static readonly RealmVectorStruct[]
		crossOrder = new[]
		{
			new RealmVectorStruct(0, 1), //up
			new RealmVectorStruct(-1, 0), //left
			new RealmVectorStruct(0, -1), //down
			new RealmVectorStruct(1, 0), //right
		};

	private static readonly RealmVectorStruct[]
		cornerOrder = new[]
		{
			new RealmVectorStruct(-1, 1), //top left
			new RealmVectorStruct(1, 1), //top right
			new RealmVectorStruct(-1, -1), //bot left
			new RealmVectorStruct(1, -1)  //bot right
	};

	private readonly int realmWidth;
	private readonly int realmHeight;

	private readonly int size;
	private readonly RealmVectorStruct center;
	private readonly List<RealmVectorStruct> grids;

	/// <summary>
	/// Single-cell sector: the realm bounds stay zero and no ring is built, so grids holds just the
	/// given vector.
	/// </summary>
	public RealmSector(RealmVectorStruct vector)
	{
		this.center = vector;
		grids = new List<RealmVectorStruct>(1);
		grids.Add(vector);
	}

	public RealmSector(int size, RealmVectorStruct vector)
	{
		// Reads the realm bounds from the world map cache before building the rings.
		WorldMap worldMap = GameManager.Instance.InstanceManager.WorldMapCache.WorldMap;
		this.realmWidth = worldMap.width;
		this.realmHeight = worldMap.height;
		this.size = size;
		this.center = vector;
		this.grids = new List<RealmVectorStruct>();
		CreateGrid();
	}

	public RealmSector(int realmWidth, int realmHeight, int size, RealmVectorStruct vector)
	{
		this.realmWidth = realmWidth;
		this.realmHeight = realmHeight;
		this.size = size;
		this.center = vector;
		this.grids = new List<RealmVectorStruct>();
		CreateGrid();
	}

	public List<RealmVectorStruct> GetGrids()
	{
		return grids;
	}

	private void CreateGrid()
	{
		AddQueuedVector(center.x, center.y);
		int cx = center.x;
		int cy = center.y;

		// Size 1 around (5,5) yields (5,5), then sides (5,6),(4,5),(5,4),(6,5), then corners
		// (4,6),(6,6),(4,4),(6,4).
		for (int i = 1; i <= size; ++i)
		{
			CreateSideTilesRequest(i, cx, cy);
			CreateOtherTiles(i, cx, cy);
			CreateCornerRequest(i, cx, cy);
		}
	}

	/**
	 * Creates all of the sections which branch off from the side tile request
	 */
	private void CreateOtherTiles(int ringSize, int centerX, int centerY)
	{
		// Ring 1 has no cells between a side cell and the corners next to it.
		if (ringSize <= 1)
		{
			return;
		}
		// Create the side directions from the side tiles
		for (int i = 0; i < crossOrder.Length; i++)
		{
			var cross = crossOrder[i];
			bool crossX = cross.x != 0;
			bool crossY = cross.y != 0;
			if (crossX == crossY)
			{
				LogUtils.LogWarning("Not a valid direction both axises match.");
				continue;
			}
			// The edge runs perpendicular to the cross direction: for up (0,1) the axis is (1,0)
			// and nAxis is (-1,0).
			var axis = new RealmVectorStruct(crossX ? 0 : 1, crossY ? 0 : 1);
			var nAxis = new RealmVectorStruct(crossX ? 0 : -1, crossY ? 0 : -1);
			// Position from the cross
			var pos = new RealmVectorStruct(
				centerX + cross.x * ringSize,
				centerY + cross.y * ringSize);

			AddOtherTiles(ringSize, pos.x, pos.y, axis);
			AddOtherTiles(ringSize, pos.x, pos.y, nAxis);
		}
	}

	private void AddOtherTiles(int ringSize, int x, int y, RealmVectorStruct direction)
	{
		// i = 1, because the side tile itself was already added.
		for (int i = 1; i < ringSize; ++i)
		{
			int pX = x + direction.x * i;
			int pY = y + direction.y * i;
			AddQueuedVector(pX, pY);
		}
	}

	private void CreateCornerRequest(int ringSize, int centerX, int centerY)
	{
		for (int i = 0; i < cornerOrder.Length; i++)
		{
			var corner = cornerOrder[i];
			AddQueuedVector(
				centerX + corner.x * ringSize,
				centerY + corner.y * ringSize);
		}
	}

	private void CreateSideTilesRequest(int ringSize, int centerX, int centerY)
	{
		for (int i = 0; i < crossOrder.Length; i++)
		{
			var cross = crossOrder[i];
			AddQueuedVector(
				centerX + cross.x * ringSize,
				centerY + cross.y * ringSize);
		}
	}

	private bool AddQueuedVector(int x, int y)
	{
		// Cells outside 0..width-1 and 0..height-1 are dropped without a warning.
		if (x < 0 || y < 0 || x >= realmWidth || y >= realmHeight)
		{
			return false;
		}
		var grid = new RealmVectorStruct(x, y);
		if (grids.Contains(grid))
		{
			LogUtils.LogWarning("Error in realm sector algorithm");
			return false;
		}
		grids.Add(grid);
		return true;
	}
}
