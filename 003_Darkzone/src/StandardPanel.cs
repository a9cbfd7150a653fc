/// <summary>
/// A window panel that blocks the input behind it while it is shown.
/// </summary>
public abstract class StandardPanel : WindowPanel
{
	public override bool BlockInput()
	{
		return true;
	}
}
