namespace BelsaNex.ClientUnity.Data.WorldMap
{
	/// <summary>
	/// The terrain of the world map: one tile id for each position, indexed [x, y]. Positions off
	/// the map are blocked, and so are the large structures' tiles in the realm shown.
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
			return x < 0 || y < 0 || x >= width || y >= height ? 0 : tiles[x, y];
		}

		public bool IsBlocked ( int x, int y )
		{
			return x < 0 || y < 0 || x >= width || y >= height || IsStructureTile(x, y);
		}

		/// <summary>
		/// Within a missile silo's 3x3 or the mothership's 5x5, from the locations of the realm shown.
		/// </summary>
		private static bool IsStructureTile ( int x, int y )
		{
			WorldMapController map = WorldMapController.Get();
			RealmController realms = RealmController.Get();
			if (map == null || realms == null || map.GetCurrentRealmId() <= 0)
			{
				return false;
			}
			RealmCache cache = realms.GetRealmCache(map.GetCurrentRealmId());
			return cache.GetAdjacentLocation(MeltaTro.Data.Location.MissileSiloSubtype, x, y, 3, 3) != null
				|| cache.GetAdjacentLocation(MeltaTro.Data.Location.MotherShipSubtype, x, y, 5, 5) != null;
		}
	}
}
