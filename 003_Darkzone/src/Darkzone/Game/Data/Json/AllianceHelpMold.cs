using LitJson;

using BelsaNex.ClientUnity.Data;

using Darkzone.Game;
using Darkzone.Game.Data;
using Darkzone.Game.Data.Json;

using BelsaNex.ClientUnity.Exceptions;

namespace Darkzone.Game.Data.Json
{
    /// <summary>
    /// One alliance member who answered a help request.
    /// </summary>
    public class AllianceHelpMold : JsonGameMold
    {
        public long player;

        public AllianceHelpMold() : base("alliance_help") {
        }

        public override JsonGameMold CloneNew() {
            return new AllianceHelpMold();
        }

        protected override object DoClone() {
            return new AllianceHelpMold() {
                player = player
            };
        }

        public override GameData Convert() {
            return (AllianceHelp)this;
        }

        public static explicit operator AllianceHelp(AllianceHelpMold mold) {
            if (mold == null) {
                return null;
            }
            return new AllianceHelp(mold);
        }

        /// <summary>
        /// Only "player" is read; other keys are ignored.
        /// </summary>
        protected override void OnParseKey(string key, JsonData value) {
            switch (key) {
                case "player":
					player = value.GetLong(false);
					break;
            }
        }
    }
}
