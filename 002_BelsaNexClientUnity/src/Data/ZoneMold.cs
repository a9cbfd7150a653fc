/*
 * Defines a zone as an array of triangles parsed from the triangles key, each with this object's
 * isMold flag. Cloning shares that array with the source.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data {
	public class ZoneMold : JsonGameMold {
		public ZoneTriangleMold[] triangles;


		#region constructor
		public ZoneMold() : base("zone") {}
		#endregion


		public override JsonGameMold CloneNew() {
			return new ZoneMold();
		}

		protected override System.Object DoClone() {
			return new ZoneMold() {
				triangles = triangles,
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "triangles":
				triangles = value.ParseBaseObjectArray<ZoneTriangleMold>(moldManager, isMold);
				break;
			}
		}
	}
}
