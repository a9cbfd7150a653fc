/*
 * Reads a requirement as a target subtype, a quantity and a level from JSON and converts it into a
 * Requirement game object.
 */
using LitJson;

using BelsaNex.ClientUnity.Data;

using Darkzone.Game;
using Darkzone.Game.Data;
using Darkzone.Game.Data.Json;

using BelsaNex.ClientUnity.Exceptions;

namespace Darkzone.Game.Data.Json
{
    public class RequirementMold : JsonGameMold
    {
        public string target_subtype;
        public int quantity;
        public int level;

        public RequirementMold() : base("requirement") {
        }

        public override JsonGameMold CloneNew() {
            return new RequirementMold();
        }

        protected override object DoClone() {
            return new RequirementMold() {
                target_subtype = target_subtype,
                quantity = quantity,
                level = level
            };
        }

        public override GameData Convert() {
            return (Requirement)this;
        }

        /// <summary>
        /// A null requirement yields null. Otherwise a new Requirement wraps it, which is also what
        /// Convert returns.
        /// </summary>
        public static explicit operator Requirement(RequirementMold requirement) {
            if (requirement == null) {
                return null;
            }
            return new Requirement(requirement);
        }

        protected override void OnParseKey(string key, JsonData value) {
            switch (key) {
                case "target_subtype":
					target_subtype = (string)value;
					break;
                case "quantity":
					// Unlike CostMold, quantity here is an int read by a plain int cast, so a
					// number LitJson stored as long makes the cast throw instead of being widened.
					quantity = (int)value;
					break;
                case "level":
					level = (int)value;
					break;
            }
        }
    }
}
