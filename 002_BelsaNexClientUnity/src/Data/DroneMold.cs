/*
 * Holds a drone's complete_ts value, its list of DroneMissionMold entries and an optional
 * target_mission_subtype string, parsed key by key from JSON under the type key "drone". DoClone
 * copies the fields and shares the missions array with the source.
 */
using System;
using BelsaNex.ClientUnity;
using LitJson;
using BelsaNex.ClientUnity.Data.Interfaces;
namespace BelsaNex.ClientUnity.Data
{
public partial class DroneMold : JsonGameMold
	{
		public System.Int64 complete_ts;
		public DroneMissionMold[] missions;
		public System.String target_mission_subtype;

		public DroneMold()
		: base("drone")
		{
		}

		public override JsonGameMold CloneNew()
		{
			return new DroneMold();
		}

		protected override object DoClone()
		{
			return new DroneMold()
			{
		 complete_ts = this.complete_ts, missions = this.missions, target_mission_subtype = this.target_mission_subtype
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
		{
			switch(key)
			{
				case "complete_ts":
				{
					complete_ts = value.GetLong();
					break;
				}
				case "missions":
				{
					missions = value.ParseBaseObjectArray<DroneMissionMold>(moldManager, isMold);
					break;
				}
				case "target_mission_subtype":
				{
					// A null JSON value sets the field to null instead of reaching the string
					// cast.
					target_mission_subtype = value != null ? (string) value : null;
					break;
				}
			}
		}
	}
}
