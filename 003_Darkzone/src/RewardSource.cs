/// <summary>
/// Where a granted reward came from. Unknown is also what an undefined server code becomes.
/// </summary>
public enum RewardSource
{
	Unknown,
	Purchase,
	PurchaseLevelup,
	VipLevelup,
	DailyReward,
	BonusDailyReward,
	ResourceReward,
	Objective,
	Mission,
	Drone,
	Cache,
	ChallengePosition,
	Location,
	LocationDestroy,
	CityDestroy,
	CityDemolish
}
