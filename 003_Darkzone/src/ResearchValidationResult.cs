/// <summary>
/// Result of checking whether a research can be started. CanResearch is Success.
/// </summary>
public enum ResearchValidationResult
{
	Success,
	UnableToResearch,
	ResearchInProgress,
	RequirementsNotMet,
	UpgradeLevelReached,
	AlreadyUpgrading,
	NotEnoughCurrency,
	NotEnoughPremiumCurrency,
	CanResearch = Success
}
