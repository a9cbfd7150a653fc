/*
 * Reads an alliance invite from JSON into four long fields and turns it into an AllianceInvite
 * game object. OnParseKey reads target and sender with GetLong() and the two timestamps with
 * GetLong(false), and it ignores any other key. Convert goes through the explicit cast, which
 * builds an AllianceInvite from this mold. DoClone copies all four values, so the clone is
 * independent of the original.
 */
using BelsaNex.ClientUnity.Data;
using LitJson;
using Darkzone.Game.Data;


namespace Darkzone.Game.Data.Json
{
    public class AllianceInviteMold : JsonGameMold
    {
        public long target;
        public long sender;
        public long decline_ts;
        public long created_ts;

        public AllianceInviteMold()
            : base("alliance_invite")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new AllianceInviteMold();
        }

        protected override object DoClone()
        {
            return new AllianceInviteMold
            {
                target = this.target,
                sender = this.sender,
                decline_ts = this.decline_ts,
                created_ts = this.created_ts
            };
        }
        public override GameData Convert()
        {
            return (AllianceInvite)this;
        }

        /// <summary>
        /// A null mold casts to null, so casting a null reference gives null instead of an
        /// exception.
        /// </summary>
        public static explicit operator AllianceInvite(AllianceInviteMold inviteData)
        {
            if(inviteData == null)
                return null;
            return new AllianceInvite(inviteData);
        }
        
        protected override void OnParseKey(string key, JsonData value)
        {
            switch(key)
            {
                case "target":
                    target = ((JsonData)value).GetLong();
                    break;

                case "sender":
                    sender = ((JsonData)value).GetLong();
                    break;

                case "decline_ts":
                    // The timestamps use the GetLong(false) overload, while target and sender use
                    // the parameterless call.
                    decline_ts = ((JsonData)value).GetLong(false);
                    break;

                case "created_ts":
                    created_ts = ((JsonData)value).GetLong(false);
                    break;

                default:
                    break;
            }
        }
    }
}
