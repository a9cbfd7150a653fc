/*
 * Holds one alliance help request as read from JSON: the requesting player's id and display name,
 * an id, level and limit, creation and expiry timestamps, and the helpers who have answered.
 * OnParseKey fills one field per recognised key and ignores the rest. CloneNew gives an empty
 * instance, and DoClone copies every field into a new instance that shares the helpers array.
 */
using System;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
   public class AllianceHelpRequestMold : JsonGameMold {
      public string target_subtype;
      public long id;
      public int level;
      public int limit;
      public long player;
      public long created_ts;
      public long expire_ts;
      public string playerName;
      public AllianceHelpMold[] helpers;

      public AllianceHelpRequestMold() : base("alliance_help_request") {}

      public override JsonGameMold CloneNew() { return new AllianceHelpRequestMold(); }

      protected override object DoClone() {
         return new AllianceHelpRequestMold {
            target_subtype = target_subtype,
            id = id,
            level = level,
            limit = limit,
            player = player,
            playerName = playerName,
            created_ts = created_ts,
            helpers = helpers,
            expire_ts = expire_ts
         };
      }

      protected override void OnParseKey(MoldManager moldManager, String key, JsonData value) {
         switch (key) {
            case "target_subtype":
               target_subtype = (String)value;
               break;
            case "id":
               id = value.GetLong();
               break;
            case "level":
               level = value.GetInt();
               break;
            case "limit":
               limit = (int)value;
               break;
            case "player":
               player = value.GetLong();
               break;
            case "expire_ts":
               expire_ts = value.GetLong();
               break;
            case "created_ts":
               created_ts = value.GetLong();
               break;
            case "helpers":
               // Each helper entry is parsed as its own AllianceHelpMold, with this request's mold
               // manager and isMold flag.
               helpers = value.ParseBaseObjectArray<AllianceHelpMold>(moldManager, isMold);
               break;
            // The JSON key has a leading underscore, but it fills the camel-case playerName field.
            case "_player_name":
               playerName = value.GetString();
               break;
         }
      }
   }
}
