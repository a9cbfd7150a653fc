/*
 * Lets any holder of stats return the Stat for a given subtype string.
 */
namespace MeltaTro.Data
{
    public interface IStatContainer
    {
        Stat GetStat(string subtype);
    }
}
