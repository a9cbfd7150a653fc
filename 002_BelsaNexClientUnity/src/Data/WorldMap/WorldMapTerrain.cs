/*
 * Read-only pairing of a terrain id with its name.
 */
using BelsaNex.ClientUnity.Core;

namespace BelsaNex.ClientUnity.Data.WorldMap
{
	public class WorldMapTerrain
	{
		public readonly int id;
		public readonly string name;

		public WorldMapTerrain ( int id, string name )
		{
			this.id = id;
			this.name = name;
		}
	}
}
