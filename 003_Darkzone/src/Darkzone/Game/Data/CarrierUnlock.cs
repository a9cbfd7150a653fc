/*
 * Record of one carrier unlock: what grants it, the level it appears at and, for research unlocks,
 * the research subtype. The two-argument constructor leaves subtype null.
 */
namespace Darkzone.Game.Data
{
	public class CarrierUnlock
	{

        public CarrierUnlockType type;
        public int level;
        public string subtype;

        public CarrierUnlock(CarrierUnlockType type, int level)
        {
            this.type = type;
            this.level = level;
            
        }

        public CarrierUnlock(CarrierUnlockType type, int level, string subtype)
        {
            this.type = type;
            this.level = level;
            this.subtype = subtype;
        }
	}
}
