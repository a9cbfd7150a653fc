/*
 * Carries a drone mission category's name, built either from a mold or by subtype through Create.
 */
using BelsaNex.ClientUnity.Data;
using Darkzone.Game.Data.Json;

namespace Darkzone.Game.Data
{
    public class DroneMissionCategory : GameData
    {
        public DroneMissionCategory(string type, string subtype) : base(type, subtype)
        {
        }

        public DroneMissionCategory(DroneMissionCategoryMold mold) : this(mold.type, mold.subtype)
        {
            Name = mold.name;
        }

        public string Name { get; set; }

        public static DroneMissionCategory Create(string droneMissionCategorySubtype)
        {
            // Looks up the mold for this subtype through MoldManager.Get() and passes it to the
            // mold constructor, which copies the type, subtype and name.
            DroneMissionCategoryMold mold = MoldManager.Get().GetMold<DroneMissionCategoryMold>(droneMissionCategorySubtype);
            return new DroneMissionCategory(mold);
        }
    }
}
