/*
 * Holds a named drone mission category as game data. It is filled from a DroneMissionCategoryMold,
 * either through the explicit cast or through Create, which first looks up the mold by subtype in
 * the shared MoldManager.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
    public class DroneMissionCategory : GameData
    {
        public DroneMissionCategory(string type, string subtype)
         : base(type, subtype) 
        {
        }

        public DroneMissionCategory(DroneMissionCategoryMold mold)
         : this(mold.type, mold.subtype)
        {
            Name = mold.name;
        }

        public string Name 
        { 
            get; 
            set; 
        }

        public static explicit operator DroneMissionCategory(DroneMissionCategoryMold mold) 
        {
            if (mold == null)
            {
                return null;
            }

            return new DroneMissionCategory(mold);
        }

        public static DroneMissionCategory Create(string droneMissionCategorySubtype)
        {
            // Create passes the looked-up mold straight to the constructor, so only the explicit
            // cast maps a null mold to null.
            DroneMissionCategoryMold droneMissionCategoryMold = MoldManager.Get().GetMold<DroneMissionCategoryMold>(droneMissionCategorySubtype);

            return new DroneMissionCategory(droneMissionCategoryMold);
        }
    }
}
