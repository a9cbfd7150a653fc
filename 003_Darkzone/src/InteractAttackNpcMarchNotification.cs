using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

/// <summary>
/// The combat report of an attack on a map location, with the rewards won for the march and for
/// its hero (random reward subtypes, granted quantity times).
/// </summary>
public class InteractAttackNpcMarchNotification : CombatMarchNotification
{
	public Reward reward;
	public long rewardQuantity;
	public Reward heroReward;
	public long heroRewardQuantity;

	public InteractAttackNpcMarchNotification(Notification notification) : base(notification)
	{
		reward = ParseReward("reward_subtype");
		rewardQuantity = ParseLong("reward_quantity");
		heroReward = ParseReward("hero_reward_subtype");
		heroRewardQuantity = ParseLong("hero_reward_quantity");
	}
}
