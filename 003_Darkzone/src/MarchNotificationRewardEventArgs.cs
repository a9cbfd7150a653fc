/*
 * Adds a Reward and a hero-reward flag to the march notification event arguments; both are set
 * only in the constructor and exposed read-only.
 */
using MeltaTro.Data;

public class MarchNotificationRewardEventArgs : MarchNotificationEventArgs
{
    Reward reward;
    bool isHeroReward;

    public MarchNotificationRewardEventArgs(MarchNotification notification, MarchNotificationEventType type, Reward reward, bool isHeroReward) : base(notification, type)
    {
        this.reward = reward;
        this.isHeroReward = isHeroReward;
    }

    public Reward Reward
    {
        get { return reward; }
    }

    public bool IsHeroReward
    {
        get { return isHeroReward; }
    }
}
