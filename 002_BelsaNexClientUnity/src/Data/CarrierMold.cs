/*
 * Holds a carrier read from JSON: its name, id, current level, return timestamp, rarity and march
 * count, the race it belongs to, and a table of CarrierLevelMold entries. GetLevelAt looks up a
 * level in that table by zero-based index. DoClone copies the fields into a new carrier that
 * shares the levels array and race object, and GetName returns the name for INameable.
 */
using System;
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
   public class CarrierMold : JsonGameMold, INameable {
      public string name;
      public long id;
      public int level;
      public long return_ts;
      public int rarity;
      public int march_count;
      public CarrierLevelMold[] levels;
      public RaceMold race;

      public CarrierMold() : base("carrier") {}

      public override JsonGameMold CloneNew() { return new CarrierMold(); }

      protected override object DoClone() {
         return new CarrierMold {
            name = name,
            id = id,
            level = level,
            return_ts = return_ts,
            rarity = rarity,
            march_count = march_count,
            levels = levels,
            race = race
         };
      }

      /// <summary>
      /// Returns levels[level], or null when no levels were parsed or level is past the end. For
      /// example, with three entries, 0 to 2 return an entry and 3 returns null. The parameter
      /// hides the level field, so the lookup uses the argument, not the carrier's own level.
      /// </summary>
      public CarrierLevelMold GetLevelAt(int level) {
         if (levels == null || level >= levels.Length) {
            return null;
         }
         return levels[level];
      }

      protected override void OnParseKey(MoldManager moldManager, String key, JsonData value) {
         switch (key) {
            case "name":
               name = (string)value;
               break;
            case "id":
               id = value.GetLong();
               break;
            case "level":
               level = (int)value;
               break;
            case "return_ts":
               return_ts = value.GetLong();
               break;
            case "rarity":
               rarity = value.GetInt();
               break;
            case "march_count":
               march_count = value.GetInt();
               break;
            case "levels":
               levels = value.ParseBaseObjectArray<CarrierLevelMold>(moldManager, isMold);
               break;
            case "race":
               // race is one nested object, so it goes through ParseBaseObject rather than the
               // array parser.
               race = value.ParseBaseObject<RaceMold>(moldManager, isMold);
               break;
         }
      }

      public string GetName() {
         return name;
      }
   }
}
