using BelsaNex.ClientUnity.Data;

/// <summary>
/// A gather finished: the currencies gathered, and the random rewards found (subtype and count) for
/// the march and for its hero.
/// </summary>
public class InteractGatherMarchNotification : MarchNotification
{
	public string randomRewardSubtype;
	public int randomRewardQuantity;
	public string heroRewardSubtype;
	public int heroRewardQuantity;

	public InteractGatherMarchNotification(Notification notification) : base(notification)
	{
		randomRewardSubtype = ParseString("random_reward_subtype");
		randomRewardQuantity = ParseInt("random_reward_quantity");
		heroRewardSubtype = ParseString("hero_reward_subtype");
		heroRewardQuantity = ParseInt("hero_reward_quantity");
	}
}
