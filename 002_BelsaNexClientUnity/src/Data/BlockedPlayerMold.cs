/*
 * Holds one blocked-player entry read from JSON: the blocked player's id, when the block was made,
 * and that player's icon number and display name from the underscored keys. OnParseKey fills one
 * field per recognised key, and DoClone copies all four into a new instance.
 */
using System;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
   public class BlockedPlayerMold : JsonGameMold {
      public long target;
      public long blocked_ts;
      public int _target_icon;
      public string _target_name;


      public BlockedPlayerMold() : base("blocked_player") {}

      public override JsonGameMold CloneNew() { return new BlockedPlayerMold(); }

      protected override object DoClone() {
         return new BlockedPlayerMold {
            target = target,
            blocked_ts = blocked_ts,
            _target_icon = _target_icon,
            _target_name = _target_name
         };
      }

      /// <summary>
      /// Unknown keys are ignored, so a missing "_target_name" leaves the name null and a missing
      /// icon leaves it at 0.
      /// </summary>
      protected override void OnParseKey(MoldManager moldManager, String key, JsonData value) {
         switch (key) {
            case "target":
               target = value.GetLong();
               break;
            case "blocked_ts":
               blocked_ts = value.GetLong();
               break;
            case "_target_icon":
               _target_icon = value.GetInt();
               break;
            case "_target_name":
               _target_name = value.GetString();
               break;
         }
      }
   }
}
