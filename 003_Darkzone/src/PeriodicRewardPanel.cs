/// <summary>
/// A window of the HUD that the main HUD panel holds.
/// </summary>
public class PeriodicRewardPanel : WindowPanel
{
	public override bool BlockInput()
	{
		return true;
	}
}
