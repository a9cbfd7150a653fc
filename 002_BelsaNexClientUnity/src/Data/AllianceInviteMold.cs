/*
 * Holds one alliance invitation read from JSON: the target and sender ids plus decline and
 * creation timestamps. OnParseKey assigns one field per matching key and ignores the rest, and
 * DoClone copies all four values into a new instance.
 */
using System;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
   public class AllianceInviteMold : JsonGameMold {
      public long target;
      public long sender;
      public long decline_ts;
      public long created_ts;


      public AllianceInviteMold() : base("alliance_invite") {}

      public override JsonGameMold CloneNew() { return new AllianceInviteMold(); }

      protected override object DoClone() {
         return new AllianceInviteMold {
            target = target,
            sender = sender,
            decline_ts = decline_ts,
            created_ts = created_ts
         };
      }

      /// <summary>
      /// Keys missing from the JSON leave their field at zero.
      /// </summary>
      protected override void OnParseKey(MoldManager moldManager, String key, JsonData value) {
         switch (key) {
            case "target":
               target = value.GetLong();
               break;
            case "sender":
               sender = value.GetLong();
               break;
            case "decline_ts":
               decline_ts = value.GetLong();
               break;
            case "created_ts":
               created_ts = value.GetLong();
               break;
         }
      }
   }
}
