/*
 * Game data carrying one name, built from type and subtype or from a mold.
 */
using BelsaNex.ClientUnity.Data;
using Darkzone.Game.Data.Json;

namespace Darkzone.Game.Data
{
    public class ObjectiveCategory : GameData
    {
        public ObjectiveCategory(string type, string subtype) : base(type, subtype)
        {
        }

        /// <summary>
        /// Chains to the type-subtype constructor, then copies the mold's name; the other
        /// constructor leaves Name null.
        /// </summary>
        public ObjectiveCategory(ObjectiveCategoryMold mold) : this(mold.type, mold.subtype)
        {
            Name = mold.name;
        }

        public string Name
        {
            get; set;
        }
    }
}
