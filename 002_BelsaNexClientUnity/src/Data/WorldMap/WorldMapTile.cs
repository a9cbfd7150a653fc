/*
 * Holds a tile id and a grid of terrain values. The bounds-checked lookup returns -1 for
 * coordinates outside the grid.
 */
namespace BelsaNex.ClientUnity.Data.WorldMap
{
	public class WorldMapTile
	{
		public readonly int id;
		public readonly int[,] terrain;

		public WorldMapTile ( int id, int[,] terrain )
		{
			this.id = id;
			this.terrain = terrain;
		}

		public int GetTerrain ( int x, int y )
		{
			if (x < 0 || x >= this.terrain.GetLength(0) || y < 0 || y >= this.terrain.GetLength(1))
			{
				return -1;
			}

			return this.terrain[x, y];
		}
	}
}
