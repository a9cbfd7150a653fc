/// <summary>
/// Result of checking whether the player can spin.
/// </summary>
public enum SpinValidationResult
{
	Valid,
	NotEnoughChips,
	HighSpinNotEnabled
}
