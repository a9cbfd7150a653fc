/*
 * Holds a drone's completion timestamp, its array of missions and an optional target mission
 * subtype, parsed from JSON and converted into a Drone game object.
 */
using LitJson;

using BelsaNex.ClientUnity.Data;

using Darkzone.Game;
using Darkzone.Game.Data;
using Darkzone.Game.Data.Json;

using BelsaNex.ClientUnity.Exceptions;

namespace Darkzone.Game.Data.Json
{
    public class DroneMold : JsonGameMold
    {
        public long complete_ts;
        public DroneMissionMold[] missions;
        public string target_mission_subtype;

        public DroneMold() : base("drone") {
        }

        public override JsonGameMold CloneNew() {
            return new DroneMold();
        }

        protected override object DoClone() {
            // The missions array is shared by reference with the clone.
            return new DroneMold() {
                complete_ts = complete_ts,
                missions = missions,
                target_mission_subtype = target_mission_subtype
            };
        }

        public override GameData Convert() {
            return (Drone)this;
        }

        public static explicit operator Drone(DroneMold mold) {
            if (mold == null) {
                return null;
            }
            return new Drone(mold);
        }

        protected override void OnParseKey(string key, JsonData value) {
            switch (key) {
                case "complete_ts":
					complete_ts = value.GetLong(false);
					break;
                case "missions":
					// Each element is parsed as a DroneMissionMold with this mold's isMold flag
					// passed along.
					missions = value.ParseBaseObjectArray(missions, isMold);
					break;
                case "target_mission_subtype":
					// A null value leaves the field null without going through the string cast.
					target_mission_subtype = value != null ? (string)value : null;
					break;
            }
        }
    }
}
