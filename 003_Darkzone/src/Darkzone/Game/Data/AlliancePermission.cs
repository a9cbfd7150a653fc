/*
 * Represents a named alliance permission as game data, taking type, subtype and name from its
 * mold.
 */
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using LibJsonSchema;
using LitJson;

namespace Darkzone.Game.Data
{
    public class AlliancePermission : GameData, INameable
    {
        public AlliancePermission(string type, string subtype) : base(type, subtype) { }

        public AlliancePermission(AlliancePermissionMold permission) : this(permission.type, permission.subtype)
        {
            Name = permission.name;
        }

        public string Name { get; set; }
        /// <summary>
        /// Serves INameable; Name stays null unless it is set or copied from a mold.
        /// </summary>
        public string GetName() { return Name; }
    }
}
