using UnityEngine.UI;

/// <summary>
/// A button was clicked.
/// </summary>
public class TutorialEventClickArgs : TutorialEventArgs
{
	public readonly Button target;

	public TutorialEventClickArgs(Button target) : base(TutorialEventType.Click)
	{
		this.target = target;
	}
}
