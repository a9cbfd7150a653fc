/*
 * Names what unlocks a carrier: Headquarters, Airstrip or Research.
 */
namespace MeltaTro.Data
{
    public enum CarrierUnlockType
    {
        Headquarters,
        Airstrip,
        Research
    }
}
