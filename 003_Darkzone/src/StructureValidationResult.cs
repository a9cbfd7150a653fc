/// <summary>
/// Result of checking whether a structure can be built or upgraded. OK and StructureAvailable are Success.
/// </summary>
public enum StructureValidationResult
{
	Success,
	UnableToBuild,
	SlotAlreadyOccupied,
	StructureNotUnlocked,
	StructureLimitReached,
	RequirementsNotMet,
	UpgradeLevelReached,
	AlreadyUpgrading,
	EngineersAreBusy,
	NotEnoughCurrency,
	NotEnoughPremiumCurrency,
	OK = Success,
	StructureAvailable = Success
}
