/*
 * Holds a single alliance permission whose only data is its name, read from the "name" key.
 * DoClone copies the name, and GetName returns it for INameable.
 */
using System;
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
   public class AlliancePermissionMold : JsonGameMold, INameable {
      public String name;

      public AlliancePermissionMold() : base("alliance_permission") {}

      public String GetName() {
         return name;
      }

      public override JsonGameMold CloneNew() { return new AlliancePermissionMold(); }

      protected override object DoClone() {
         return new AlliancePermissionMold {
            name = name
         };
      }

      protected override void OnParseKey(MoldManager moldManager, String key, JsonData value) {
         // Only one key is recognised, so every other key is ignored and leaves name unchanged.
         if (key == "name")
            name = (String)value;
      }
   }
}
