/*
 * Read-only data for a 3D map tile: its id, whether it is blocked, an object offset and rotation
 * values given as params.
 */
using UnityEngine;

namespace BelsaNex.ClientUnity.Data.WorldMap
{
	public class WorldMapTile3D
	{
		public readonly int id;
		public readonly bool blocked;
		public readonly double objectOffset;
		public readonly int[] rotations;

		public WorldMapTile3D ( int id, bool blocked, double objectOffset, params int[] rotations )
		{
			this.id = id;
			this.blocked = blocked;
			this.objectOffset = objectOffset;
			this.rotations = rotations;
		}
	}
}
