/*
 * Records the units one player has stationed at an x, y position, together with the player's id,
 * name and icon. OnParseKey fills these fields from JSON, and DoClone copies them while sharing
 * the units array with the original.
 */
using BelsaNex.ClientFramework;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
    public class StationedUnitsMold : JsonGameMold {
        public int x;
        public int y;
        public long player;
        public UnitMold[] units;
        public string _player_name;
        public int _player_icon;

        public StationedUnitsMold() : base("stationed_units") {

        }

        public override JsonGameMold CloneNew() {
            return new StationedUnitsMold();
        }

        protected override object DoClone() {
            return new StationedUnitsMold {
                x = x,
                y = y,
                player = player,
                units = units,
                _player_name = _player_name,
                _player_icon = _player_icon
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
            switch (key) {
                case "x":
                    x = (int)value;
                    break;

                case "y":
                    y = (int)value;
                    break;

                case "player":
                    player = value.GetLong();
                    break;

                case "units":
                    // Each element is parsed as a UnitMold through the mold manager; the array
                    // stays null when the key is absent.
                    units = value.ParseBaseObjectArray<UnitMold>(moldManager, isMold);
                    break;

                // The underscore keys are read with GetString() and GetInt(false), unlike x and y,
                // whose strict int casts throw on a non-int JSON value.
                case "_player_name":
                    _player_name = value.GetString();
                    break;

                case "_player_icon":
                    _player_icon = value.GetInt(false);
                    break;
            }
        }
    }
}
