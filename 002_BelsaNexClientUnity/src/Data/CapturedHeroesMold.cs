/*
 * Holds a group of captured heroes at an x, y position: the owning player's id, name and icon, and
 * the heroes themselves, each parsed as a HeroMold. OnParseKey fills one field per key. DoClone
 * copies the scalars and shares the heroes array with the new instance.
 */
using System;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
   public class CapturedHeroesMold : JsonGameMold {
      public int x;
      public int y;
      public long player;
      public HeroMold[] heroes;
      public string _player_name;
      public int _player_icon;

      public CapturedHeroesMold() : base("captured_heroes") {}

      public override JsonGameMold CloneNew() { return new CapturedHeroesMold(); }

      protected override object DoClone() {
         return new CapturedHeroesMold {
            x = x,
            y = y,
            player = player,
            heroes = heroes,
            _player_name = _player_name,
            _player_icon = _player_icon
         };
      }

      protected override void OnParseKey(MoldManager moldManager, String key, JsonData value) {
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
            case "heroes":
               // Heroes are parsed with this mold's manager and isMold flag.
               heroes = value.ParseBaseObjectArray<HeroMold>(moldManager, isMold);
               break;
            case "_player_name":
               // A null node gives a null name here instead of a cast being applied to null.
               _player_name = value != null ? (string)value : null;
               break;
            case "_player_icon":
               _player_icon = value.GetInt();
               break;
         }
      }
   }
}
