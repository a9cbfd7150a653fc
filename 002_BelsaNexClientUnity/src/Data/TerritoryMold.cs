/*
 * Pairs a territory uid with an array of grid nodes parsed from JSON. Cloning copies the uid and
 * shares the same grid array, so edits to its nodes show in both copies.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data {
	public class TerritoryMold : JsonGameMold {
		public long uid = 0;
		public GridNodeMold[] grid = null;


		#region constructor
		public TerritoryMold() : base("territory") {}
		#endregion


		public override JsonGameMold CloneNew() {
			return new TerritoryMold();
		}

		protected override System.Object DoClone() {
			return new TerritoryMold() {
				uid = uid,
				grid = grid,
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "uid":
				uid = value.GetLong();
				break;
			case "grid":
				grid = value.ParseBaseObjectArray<GridNodeMold>(moldManager, isMold);
				break;
			}
		}
	}
}
