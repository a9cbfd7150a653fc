/*
 * Holds a captured_heroes JSON object: integer x and y, a player id, an array of HeroMold entries,
 * and the player's name and icon. OnParseKey sets the field that matches each recognised key,
 * ignores any other key, and leaves fields whose keys are absent at their previous values. DoClone
 * copies every field into a new instance. Convert wraps the mold in a CapturedHeroes through the
 * explicit cast.
 */
using BelsaNex.ClientUnity.Data;
using LitJson;

namespace Darkzone.Game.Data.Json
{
    public class CapturedHeroesMold : JsonGameMold
    {
        public int x, y;
        public long player;

        public HeroMold[] heroes;

        public string _player_name;
        public int _player_icon;

        public CapturedHeroesMold()
            : base("captured_heroes")
        {

        }

        public override JsonGameMold CloneNew()
        {
            return new CapturedHeroesMold();
        }

        protected override object DoClone()
        {
            var clone = new CapturedHeroesMold();
            clone.x = x;
            clone.y = y;
            clone.player = player;
            // The clone gets the same heroes array instance, not a copy, so changing an element
            // through either mold is seen by both.
            clone.heroes = heroes;
            clone._player_name = _player_name;
            clone._player_icon = _player_icon;
            return clone;
        }

        public override GameData Convert()
        {
            return (CapturedHeroes)this;
        }

        public static explicit operator CapturedHeroes(CapturedHeroesMold mold)
        {
            // A null mold maps to a null CapturedHeroes; Convert always passes this, so that
            // branch is never taken from there.
            if(mold == null)
            {
                return null;
            }

            return new CapturedHeroes(mold);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch (key)
            {
                case "x":
                    x = (int)value;
                    break;
                case "y":
                    y = (int)value;
                    break;
                case "player":
                     player = value.GetLong(false);
                    break;
                case "heroes":
                    heroes = value.ParseBaseObjectArray<HeroMold>(isMold);
                    break;
                case "_player_name":
                    // A JSON null leaves _player_name null instead of going through the string
                    // conversion.
                    _player_name = (value == null) ? null : (string)value;
                    break;
                case "_player_icon":
                    _player_icon = value.GetInt(false);
                    break;
            }
        }
    }
}
