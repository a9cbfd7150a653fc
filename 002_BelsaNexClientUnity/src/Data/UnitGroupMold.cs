/*
 * Groups units under an origin uid and an owner id, with the owner's display name and icon, all
 * parsed from JSON. Cloning shares the units array with the source.
 */
using System;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
	public class UnitGroupMold : JsonGameMold {
		public long origin_uid = 0;
		public long owner = 0;
		public UnitMold[] units = null;

		/// <summary>
		/// These underscore fields are read from JSON keys with the same underscore names.
		/// </summary>
		public string _owner_name = null;
		public int _owner_icon = 0;


		#region constructor
		public UnitGroupMold() : base("unit_group") {}
		#endregion


		public override JsonGameMold CloneNew() {
			return new UnitGroupMold();
		}

		protected override System.Object DoClone() {
			return new UnitGroupMold() {
				origin_uid = origin_uid,
				owner = owner,
				units = units,
				_owner_name = _owner_name,
				_owner_icon = _owner_icon,
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
			switch(key) {
			case "origin_uid":
				origin_uid = value.GetLong();
				break;
			case "owner":
				owner = value.GetLong(false);
				break;
			case "units":
				units = value.ParseBaseObjectArray<UnitMold>(moldManager, isMold);
				break;
			case "_owner_name":
				_owner_name = value.GetString(false);
				break;
			case "_owner_icon":
				// The icon is read with GetInt() and no argument, unlike the owner field above,
				// which passes false.
				_owner_icon = value.GetInt();
				break;
			}
		}
	}
}
