/*
 * Builds a zone from its mold: the chained constructor creates an empty triangle list, then the
 * mold's triangles are copied into it. A null mold casts to null.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data {
	public class Zone : GameData {

		public List<ZoneTriangle> triangles;

		public Zone(string type, string subtype) : base(type, subtype) {
			triangles = new List<ZoneTriangle>();
		}

		public Zone(ZoneMold mold) : this(mold.type, mold.subtype) {
			CopyArrayToList(mold.triangles, triangles);
		}

		public static explicit operator Zone(ZoneMold mold) {
			if(mold == null) {
				return null;
			}

			return new Zone(mold);
		}
	}
}
