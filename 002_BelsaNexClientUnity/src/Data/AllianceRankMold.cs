/*
 * Holds an alliance rank: its name, a position number and the permissions it grants. Each
 * permission is parsed from the "permissions" array as its own AlliancePermissionMold. DoClone
 * gives a new rank that shares the same permissions array, and GetName returns the name for
 * INameable.
 */
using System;
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
   public class AllianceRankMold : JsonGameMold, INameable {
      public String name;
      public int position;
      public AlliancePermissionMold[] permissions;

      public AllianceRankMold() : base("alliance_rank") {}

      public override JsonGameMold CloneNew() { return new AllianceRankMold(); }

      protected override object DoClone() {
         return new AllianceRankMold {
            name = name,
            position = position,
            permissions = permissions
         };
      }

      protected override void OnParseKey(MoldManager moldManager, String key, JsonData value) {
         switch (key) {
            case "name": name = (String)value; break;
            case "position": position = (int)value; break;
            // Permissions are parsed with this rank's mold manager and isMold flag.
            case "permissions": permissions = value.ParseBaseObjectArray<AlliancePermissionMold>(moldManager, isMold); break;
         }
      }

      public String GetName() {
         return name;
      }
   }
}
