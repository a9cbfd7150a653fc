/// <summary>
/// The three states a timer's button can be in.
/// </summary>
public enum TimerButtonState
{
	/// <summary>
	/// Finish the timer at no cost.
	/// </summary>
	FreeComplete,
	/// <summary>
	/// Ask the alliance for help with the timer.
	/// </summary>
	AllianceHelp,
	/// <summary>
	/// Spend speedups on the timer.
	/// </summary>
	Speedup
}
