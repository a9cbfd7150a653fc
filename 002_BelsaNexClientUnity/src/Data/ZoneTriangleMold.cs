/*
 * Stores a triangle's three corners as separate x and y integers parsed from JSON and turns them
 * into RealmVectorStruct values on request.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data {
	public class ZoneTriangleMold : JsonGameMold {
		public int x1;
		public int y1;
		public int x2;
		public int y2;
		public int x3;
		public int y3;


		#region constructor
		public ZoneTriangleMold() : base("zone_triangle") {}
		#endregion


		/// <summary>
		/// Builds a new three-element array on every read, so callers may change it without
		/// touching the fields; corners (1,2), (3,4) and (5,6) come back in that order.
		/// </summary>
		public RealmVectorStruct[] Points {
			get {
				return new RealmVectorStruct[] {
					new RealmVectorStruct(x1, y1),
					new RealmVectorStruct(x2, y2),
					new RealmVectorStruct(x3, y3),
				};
			}
		}

		/// <summary>
		/// Each point getter builds a fresh value from its coordinate pair, so a later change to x1
		/// or y1 shows on the next read.
		/// </summary>
		public RealmVectorStruct Point1 {
			get { return new RealmVectorStruct(x1, y1); }
		}
		public RealmVectorStruct Point2 {
			get { return new RealmVectorStruct(x2, y2); }
		}
		public RealmVectorStruct Point3 {
			get { return new RealmVectorStruct(x3, y3); }
		}


		public override JsonGameMold CloneNew() {
			return new ZoneTriangleMold();
		}

		protected override System.Object DoClone() {
			return new ZoneTriangleMold() {
				x1 = x1,
				y1 = y1,
				x2 = x2,
				y2 = y2,
				x3 = x3,
				y3 = y3,
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "x1":
				x1 = (int) value;
				break;
			case "y1":
				y1 = (int) value;
				break;
			case "x2":
				x2 = (int) value;
				break;
			case "y2":
				y2 = (int) value;
				break;
			case "x3":
				x3 = (int) value;
				break;
			case "y3":
				y3 = (int) value;
				break;
			}
		}
	}
}
