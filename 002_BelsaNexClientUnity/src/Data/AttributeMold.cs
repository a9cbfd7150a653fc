/*
 * Holds a single integer attribute read from the "value" key; DoClone copies it into a new
 * instance.
 */
using System;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
   public class AttributeMold : JsonGameMold {
      public int value;

      public AttributeMold() : base("attribute") {}

      public override JsonGameMold CloneNew() { return new AttributeMold(); }

      protected override object DoClone() { return new AttributeMold { value = value }; }

      protected override void OnParseKey(MoldManager moldManager, String key, JsonData value) {
         // The parameter named value hides the field, so this.value is needed to assign the field
         // from the JSON node.
         if (key == "value")
            this.value = (int)value;
      }
   }
}
