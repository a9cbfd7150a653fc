/// <summary>
/// Orders a march's phases: Staging 0, Marching 1, Interacting 2, Returning 3.
/// </summary>
public enum MarchStage
{
	Staging,
	Marching,
	Interacting,
	Returning,
	/// <summary>
	/// None and Stopped are both 0, the same as Staging. Destination is 2, the same as Interacting.
	/// </summary>
	None = Staging,
	Stopped = Staging,
	Destination = Interacting
}
