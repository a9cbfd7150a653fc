namespace Darkzone.Game.Data
{
	/**
	 * Represents the source of a buff/stat.
	 */
    public enum BuffSourceType
    {
        Test,
        Item,
        Research,
        Nuke,
        /// <summary>
        /// Admin is pinned to 99, and Test through Nuke are 0–3. A member added after Nuke takes 4;
        /// one added after Admin takes 100.
        /// </summary>
        Admin = 99,
    }
}
