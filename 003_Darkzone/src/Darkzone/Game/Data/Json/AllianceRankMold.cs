/*
 * Describes one alliance rank: its name, its position and the permissions it carries. These are
 * read key by key in OnParseKey and turned into an AllianceRank by Convert. Permissions arrive as
 * nested AlliancePermissionMold objects, parsed with this rank's isMold flag.
 */
namespace Darkzone.Game.Data.Json
{
    using BelsaNex.ClientUnity.Data;
    using LitJson;
    using BelsaNex.ClientUnity.Data.Interfaces;

    public class AllianceRankMold : JsonGameMold, INameable
    {
        #region Variables

        public string name;
        public int position;
        public AlliancePermissionMold[] permissions;

        #endregion Variables

        public AllianceRankMold()
            : base("alliance_rank")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new AllianceRankMold();
        }

        protected override object DoClone()
        {
            // permissions is copied by reference. The clone and the original share one array, so
            // changing an element through either shows in both.
            return new AllianceRankMold { name = name, position = position, permissions = permissions };
        }

        public override GameData Convert()
        {
            // Builds the AllianceRank directly. The explicit cast below gives the same result and
            // adds a null check for callers holding a possibly null mold.
            return new AllianceRank(this);
        }

        public static explicit operator AllianceRank(AllianceRankMold rankData)
        {
            if (rankData == null)
            {
                return null;
            }
            return new AllianceRank(rankData);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch (key)
            {
                case "name":
                    name = (string)value;
                    break;
                case "position":
                    position = (int)value;
                    break;
                case "permissions":
                    permissions = value.ParseBaseObjectArray(permissions, isMold);
                    break;
            }
        }

        public string GetName()
        {
            return name;
        }
    }
}
