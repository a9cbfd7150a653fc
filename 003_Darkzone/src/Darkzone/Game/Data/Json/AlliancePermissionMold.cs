/*
 * Wraps one named alliance permission read from JSON. OnParseKey reads only the "name" key, and
 * Convert turns the mold into an AlliancePermission.
 */
namespace Darkzone.Game.Data.Json
{
    using BelsaNex.ClientUnity.Data;
    using LitJson;
    using BelsaNex.ClientUnity.Data.Interfaces;

    public class AlliancePermissionMold : JsonGameMold, INameable
    {
        public string name;

        public AlliancePermissionMold()
            : base("alliance_permission")
        {
        }

        public string GetName()
        {
            return name;
        }

        public override JsonGameMold CloneNew()
        {
            return new AlliancePermissionMold();
        }

        protected override object DoClone()
        {
            // Copying name alone makes a complete clone, because name is the only field and
            // strings are immutable.
            return new AlliancePermissionMold { name = name };
        }

        public override GameData Convert()
        {
            // Calls the constructor directly instead of the cast below. Both end in new
            // AlliancePermission(this); the cast's null check matters only to callers holding a
            // possibly null mold.
            return new AlliancePermission(this);
        }

        public static explicit operator AlliancePermission(AlliancePermissionMold permissionData)
        {
            if (permissionData == null)
            {
                return null;
            }
            return new AlliancePermission(permissionData);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch (key)
            {
                case "name":
                    name = (string)value;
                    break;
            }
        }
    }
}
