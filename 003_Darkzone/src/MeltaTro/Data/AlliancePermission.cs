/*
 * Represents one alliance permission as named GameData, built from an AlliancePermissionMold whose
 * type and subtype go to the base and whose name becomes Name.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace MeltaTro.Data
{
    /// <summary>
    /// This class defines what privileges a user should have in their alliance.
    /// </summary>
    public class AlliancePermission : GameData, INameable
    {
        public AlliancePermission(string type, string subtype) : base(type, subtype)
        {
        }

        public AlliancePermission(AlliancePermissionMold permission) : this(
            permission.type,
            permission.subtype
        )
        {
            Name = permission.name;
        }

        public string Name { get; set; }

        public static explicit operator AlliancePermission(AlliancePermissionMold mold)
        {
            // A null mold converts to null instead of reaching the constructor.
            return mold == null ? null : new AlliancePermission(mold);
        }

        /// <summary>
        /// Satisfies INameable by returning Name, which stays null when only the type and subtype
        /// constructor was used.
        /// </summary>
        public string GetName()
        {
            return Name;
        }
    }
}
