/*
 * The four display states for a Facebook friend entry.
 */
namespace UI.Windows.ShardReactor
{
    public enum FacebookFriendStyle
    {
        Active,
        Inactive,
        Claimed,
        Unclaimable,
    }
}
