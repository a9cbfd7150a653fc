/// <summary>
/// A window of the HUD that the main HUD panel holds.
/// </summary>
public class MOVAvailablePanel : WindowPanel
{
	public override bool BlockInput()
	{
		return true;
	}
}
