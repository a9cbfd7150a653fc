/*
 * Records one carrier unlock as a type, a level and an optional subtype. The two-argument
 * constructor leaves subtype null.
 */
using System;

namespace MeltaTro.Data
{
	[Serializable]
    public class CarrierUnlock
    {
        public CarrierUnlockType type;
        public int level;
        public String subtype;

        public CarrierUnlock(CarrierUnlockType type, int level)
        {
            this.type = type;
            this.level = level;
        }

        public CarrierUnlock(CarrierUnlockType type, int level, String subtype)
        {
            this.type = type;
            this.level = level;
            this.subtype = subtype;
        }
    }
}
