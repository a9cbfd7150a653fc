namespace BelsaNex.ClientUnity.Data.WorldMap
{
	/// <summary>
	/// The terrain of the world map: one tile id for each position, indexed [x, y]. Positions off
	/// the map are blocked.
	/// </summary>
	public class WorldMap
	{
		public readonly int width;
		public readonly int height;
		private readonly int[,] tiles;

		public WorldMap ( int width, int height, int[,] tiles )
		{
			this.width = width;
			this.height = height;
			this.tiles = tiles;
		}

		public int GetTile ( int x, int y )
		{
			return IsBlocked(x, y) ? 0 : tiles[x, y];
		}

		public bool IsBlocked ( int x, int y )
		{
			return x < 0 || y < 0 || x >= width || y >= height;
		}
	}
}
