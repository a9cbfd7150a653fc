/*
 * Holds one helper entry of an alliance help request, made of a player id, a display name and a
 * quantity, filled key by key from JSON and copyable as a whole.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class AllianceHelpMold : JsonGameMold
    {
        public long player;
        public string playerName;
        public int quantity;

        public AllianceHelpMold() : base("alliance_help") {
        }

        public override JsonGameMold CloneNew() {
            return new AllianceHelpMold();
        }

        protected override object DoClone() {
            return new AllianceHelpMold() {
                player = player,
                playerName = playerName,
                quantity = quantity
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
            switch (key) {
                case "player":
					player = value.GetLong(false);
					break;
                // The name arrives under the underscore-prefixed key "_player_name"; JSON that
                // spells it any other way leaves the field null.
                case "_player_name":
                    playerName = value.GetString(false);
                    break;
                case "quantity":
                    quantity = value.GetInt();
                    break;
            }
        }
    }
}
