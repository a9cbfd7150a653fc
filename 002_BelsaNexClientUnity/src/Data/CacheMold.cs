/*
 * Holds a cache entry read from JSON: its name, quantity, source and duration, the player it came
 * from with that player's name and icon, and a creation timestamp. OnParseKey maps one key to one
 * field and ignores the others. DoClone copies all eight fields, and GetName returns name for
 * INameable.
 */
using System;
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
   public class CacheMold : JsonGameMold, INameable {
      public string name;
      public int quantity;
      public int source;
      public int duration;
      public long source_player;
      public long created_ts;
      public string _source_player_name;
      public int _source_player_icon;

      public CacheMold() : base("cache") {}

      public override JsonGameMold CloneNew() { return new CacheMold(); }

      protected override object DoClone() {
         return new CacheMold {
            name = name,
            quantity = quantity,
            source = source,
            duration = duration,
            source_player = source_player,
            created_ts = created_ts,
            _source_player_name = _source_player_name,
            _source_player_icon = _source_player_icon
         };
      }

      /// <summary>
      /// name and _source_player_name use direct string casts, and quantity, source and duration
      /// use integer casts, so those keys expect nodes of that type. The player id and timestamp go
      /// through GetLong, and the icon goes through GetInt.
      /// </summary>
      protected override void OnParseKey(MoldManager moldManager, String key, JsonData value) {
         switch (key) {
            case "name":
               name = (string)value;
               break;
            case "quantity":
               quantity = (int)value;
               break;
            case "source":
               source = (int)value;
               break;
            case "duration":
               duration = (int)value;
               break;
            case "source_player":
               source_player = value.GetLong();
               break;
            case "created_ts":
               created_ts = value.GetLong();
               break;
            case "_source_player_name":
               _source_player_name = (string)value;
               break;
            case "_source_player_icon":
               _source_player_icon = value.GetInt();
               break;
         }
      }

      /// <summary>
      /// Returns null until a "name" key has been parsed.
      /// </summary>
      public string GetName() {
         return name;
      }
   }
}
