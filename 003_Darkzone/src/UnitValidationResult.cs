/// <summary>
/// Result of checking whether units can be trained or healed. SUCCESS is Success.
/// </summary>
public enum UnitValidationResult
{
	Success,
	UnableToProduce,
	ProductionCapacityReached,
	ProductionQueueIsFull,
	RequirementsNotMet,
	NotEnoughCurrency,
	NotEnoughPremiumCurrency,
	SUCCESS = Success
}
