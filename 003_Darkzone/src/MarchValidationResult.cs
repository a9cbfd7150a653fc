/// <summary>
/// Lists every outcome of checking whether a march can be sent. Success is 0, and each of the 34
/// failure reasons has a value from 1 to 34.
/// </summary>
public enum MarchValidationResult
{
	/// <summary>
	/// Success is 0, so a result that was never assigned compares equal to Success.
	/// </summary>
	Success,
	UnableToMarch,
	NoMarchesAvailable,
	UnitsNotAvailable,
	HeroNotAvailable,
	HeroNotCapturable,
	HeroNotTransferable,
	ItemNotAvailable,
	InvalidLoad,
	CarrierRequired,
	CarrierNotUnlocked,
	CarrierInUse,
	InvalidMarchIntent,
	InvalidMarchComposition,
	UnableToAssist,
	DestinationNotCached,
	HomeCityNotCached,
	InvalidDestination,
	InsufficientTaxFunds,
	TargetShielded,
	TargetAntiScout,
	TargetIsSelf,
	TargetIsAlly,
	TargetNotAlly,
	TargetNotMarch,
	TargetNoUnits,
	TargetNoCurrencies,
	PrisonRequired,
	ScoutingRequired,
	OutpostCapacityReached,
	UnitStationFull,
	TargetNotHuntable,
	InsufficientChainAttacks,
	InsufficientHeroEnergy,
	MonsterLevelTooHigh,
	/// <summary>
	/// SUCCESS is only a second name for value 0. A comparison against either name gives the same
	/// answer.
	/// </summary>
	SUCCESS = Success
}
