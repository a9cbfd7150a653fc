/*
 * Holds a buff read from JSON: a long value, a double modifier, an integer source and duration,
 * and an expiry timestamp. OnParseKey fills each field from its own key, and DoClone copies all
 * five into a new instance.
 */
using System;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
   public class BuffMold : JsonGameMold {
      public long value;
      public double modifier;
      public int source;
      public int duration;
      public long expire_ts;

      public BuffMold() : base("buff") {}

      public override JsonGameMold CloneNew() { return new BuffMold(); }

      protected override object DoClone() {
         return new BuffMold {
            value = value,
            modifier = modifier,
            source = source,
            duration = duration,
            expire_ts = expire_ts
         };
      }

      protected override void OnParseKey(MoldManager moldManager, String key, JsonData value) {
         switch (key) {
            case "value":
               // this.value is required because the parameter value, which is the JSON node, hides
               // the long field it fills.
               this.value = value.GetLong();
               break;
            case "modifier":
               modifier = value.GetDouble();
               break;
            case "source":
               source = (int)value;
               break;
            case "duration":
               duration = (int)value;
               break;
            case "expire_ts":
               expire_ts = value.GetLong();
               break;
         }
      }
   }
}
