/*
 * Holds a challenge bracket: a minimum and maximum core level and the tiers that belong to it,
 * each tier parsed as a ChallengeTierMold. OnParseKey sets one field per key and ignores the rest.
 * DoClone returns a new bracket with the same bounds that shares the tiers array.
 */
using System;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
   public class ChallengeBracketMold : JsonGameMold {
      public int min_core_level;
      public int max_core_level;
      public ChallengeTierMold[] tiers;

      public ChallengeBracketMold() : base("challenge_bracket") {}

      public override JsonGameMold CloneNew() { return new ChallengeBracketMold(); }

      protected override object DoClone() {
         return new ChallengeBracketMold {
            min_core_level = min_core_level,
            max_core_level = max_core_level,
            tiers = tiers
         };
      }

      protected override void OnParseKey(MoldManager moldManager, String key, JsonData value) {
         switch (key) {
            case "min_core_level":
               min_core_level = (int)value;
               break;
            case "max_core_level":
               max_core_level = (int)value;
               break;
            case "tiers":
               tiers = value.ParseBaseObjectArray<ChallengeTierMold>(moldManager, isMold);
               break;
         }
      }
   }
}
