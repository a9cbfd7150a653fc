/// <summary>
/// The action buttons the slot selection panel can show.
/// </summary>
public enum SlotButtonType
{
	Build,
	Demolish,
	Upgrade,
	Train,
	Production,
	Heal,
	Defenses,
	Trade,
	Collect,
	Hero,
	Harvest,
	Outposts,
	Reinforcements,
	Operations,
	Overview,
	Scan,
	Research,
	Information,
	Hangarbay,
	Speedup,
	VipComplete,
	RequestHelp,
	Rally,
	Shelter,
	Condenser,
	HeroArmory
}
