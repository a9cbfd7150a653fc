namespace Darkzone.Game.Data
{
    /**
     * Represents an object for sourcing stats for buildings, research, units...
     */
    public interface IStatContainer
    {
        /// <summary>
        /// Stats are looked up by a subtype string, not by StatType.
        /// </summary>
        Stat GetStat(string subtype);
    }
}
