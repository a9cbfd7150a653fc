/*
 * Holds a title's name, the alliance and player ids that granted it, the grant time and the stats
 * it carries, all filled from JSON. GetName exposes the name through INameable.
 */
using System;
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
	public class TitleMold : JsonGameMold, INameable {
		public string name = null;
		/// <summary>
		/// The grant ids default to -1 and the timestamp to 0 until the matching keys are parsed,
		/// so -1 marks a grant source that was never set.
		/// </summary>
		public long granted_by_alliance = -1;
		public long granted_by_player = -1;
		public long granted_ts = 0;
		public StatMold[] stats = null;


		#region constructor
		public TitleMold() : base("title") {}
		#endregion


		public override JsonGameMold CloneNew() {
			return new TitleMold();
		}

		/// <summary>
		/// The stats array is shared with the clone, not copied, so changing a stat entry affects
		/// both instances.
		/// </summary>
		protected override System.Object DoClone() {
			return new TitleMold() {
				name = name,
				granted_by_alliance = granted_by_alliance,
				granted_by_player = granted_by_player,
				granted_ts = granted_ts,
				stats = stats,
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "name":
				name = (string) value;
				break;
			case "granted_by_alliance":
				granted_by_alliance = value.GetLong(false);
				break;
			case "granted_by_player":
				granted_by_player = value.GetLong(false);
				break;
			case "granted_ts":
				granted_ts = value.GetLong(false);
				break;
			case "stats":
				stats = value.ParseBaseObjectArray<StatMold>(moldManager, isMold);
				break;
			}
		}

		public string GetName() {
			return name;
		}
	}
}
