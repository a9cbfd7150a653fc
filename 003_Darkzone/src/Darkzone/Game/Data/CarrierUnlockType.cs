/*
 * Defines the three carrier unlock kinds: headquarters, airstrip and research.
 */
namespace Darkzone.Game.Data
{
    public enum CarrierUnlockType
    {
        Headquarters,
        Airstrip,
        Research
    }
}
