using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

/// <summary>
/// A hunt of a monster: the chain of attacks, the damage done, the monster's health left, the hero's
/// xp and the rewards won (random reward subtypes).
/// </summary>
public class InteractHuntMarchNotification : MarchNotification
{
	public int chain;
	public long damage;
	public int healthRemaining;
	public long xpEarned;
	public bool doubleRewards;
	public Reward reward;
	public long rewardQuantity;
	public Reward heroReward;
	public long heroRewardQuantity;

	public InteractHuntMarchNotification(Notification notification) : base(notification)
	{
		chain = ParseInt("chain");
		damage = ParseLong("damage");
		healthRemaining = ParseInt("health_remaining");
		xpEarned = ParseLong("xp_earned");
		doubleRewards = ParseBoolean("double_rewards");
		reward = ParseReward("reward_subtype");
		rewardQuantity = ParseLong("reward_quantity");
		heroReward = ParseReward("hero_reward_subtype");
		heroRewardQuantity = ParseLong("hero_reward_quantity");
	}
}
