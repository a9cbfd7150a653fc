/*
 * Reads an alliance help request from JSON into public fields, including a nested array of helper
 * entries, and converts it into an AllianceHelpRequest game object. Each JSON key is dispatched
 * through OnParseKey. Convert then goes through the explicit cast operator, which wraps the mold
 * in the runtime object.
 */
using LitJson;

using BelsaNex.ClientUnity.Data;

using Darkzone.Game;
using Darkzone.Game.Data;
using Darkzone.Game.Data.Json;

using BelsaNex.ClientUnity.Exceptions;

namespace Darkzone.Game.Data.Json
{
    public class AllianceHelpRequestMold : JsonGameMold
    {
        public string target_subtype;
        public long id;
        public int level;
        public int limit;
        public long player;
        public long created_ts;
        public AllianceHelpMold[] helpers;

        public AllianceHelpRequestMold() : base("alliance_help_request") {
        }

        public override JsonGameMold CloneNew() {
            return new AllianceHelpRequestMold();
        }

        /// <summary>
        /// Copies field values into a fresh mold. The helpers array is assigned by reference, so
        /// the clone and the original share the same helper entries.
        /// </summary>
        protected override object DoClone() {
            return new AllianceHelpRequestMold() {
                target_subtype = target_subtype,
                id = id,
                level = level,
                limit = limit,
                player = player,
                created_ts = created_ts,
                helpers = helpers
            };
        }

        public override GameData Convert() {
            return (AllianceHelpRequest)this;
        }

        /// <summary>
        /// Returns null for a null mold, so a caller can cast a possibly absent mold without
        /// checking first. Convert never reaches that branch because it casts this.
        /// </summary>
        public static explicit operator AllianceHelpRequest(AllianceHelpRequestMold mold) {
            if (mold == null) {
                return null;
            }
            return new AllianceHelpRequest(mold);
        }

        protected override void OnParseKey(string key, JsonData value) {
            switch (key) {
                case "target_subtype":
					target_subtype = (string)value;
					break;
                case "id":
					id = value.GetLong();
					break;
                case "level":
					level = value.GetInt(false);
					break;
                case "limit":
					limit = (int)value;
					break;
                case "player":
					player = value.GetLong(false);
					break;
                case "created_ts":
					created_ts = value.GetLong(false);
					break;
                case "helpers":
					helpers = value.ParseBaseObjectArray<AllianceHelpMold>(isMold);
					break;
            }
        }
    }
}
