/// <summary>
/// The kinds of running timer. EnumUtils maps a subtype to the timer types it shows as.
/// </summary>
public enum TimerType
{
	Research,
	Build,
	Upgrade,
	Healing,
	Crafting,
	TrainingTroops,
	TrainingVehicle,
	TrainingDefences,
	Mission,
	Drone,
	Other,
	Construction
}
