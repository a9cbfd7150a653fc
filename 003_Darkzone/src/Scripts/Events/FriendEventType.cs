/*
 * Two kinds of friend event: Poll and Collect.
 */
namespace Scripts.Events
{
    public enum FriendEventType
    {
        Poll,
        Collect
    }
}
