/*
 * Holds just a name parsed from JSON and converts it into a DroneMissionCategory game object.
 * DroneMissionMold parses its "category" key into one of these.
 */
using LitJson;

using BelsaNex.ClientUnity.Data;

using Darkzone.Game;
using Darkzone.Game.Data;
using Darkzone.Game.Data.Json;

using BelsaNex.ClientUnity.Exceptions;

namespace Darkzone.Game.Data.Json
{
    public class DroneMissionCategoryMold : JsonGameMold
    {
        public string name;

        public DroneMissionCategoryMold() : base("drone_mission_category") {
        }

        public override JsonGameMold CloneNew() {
            return new DroneMissionCategoryMold();
        }

        protected override object DoClone() {
            return new DroneMissionCategoryMold() {
                name = name
            };
        }

        public override GameData Convert() {
            return (DroneMissionCategory)this;
        }

        /// <summary>
        /// Null maps to null; any other mold is wrapped in a new DroneMissionCategory, which
        /// Convert returns.
        /// </summary>
        public static explicit operator DroneMissionCategory(DroneMissionCategoryMold mold) {
            if (mold == null) {
                return null;
            }
            return new DroneMissionCategory(mold);
        }

        /// <summary>
        /// Any key other than "name" is ignored, so an object without it leaves name null.
        /// </summary>
        protected override void OnParseKey(string key, JsonData value) {
            switch (key) {
                case "name":
					name = (string)value;
					break;
            }
        }
    }
}
