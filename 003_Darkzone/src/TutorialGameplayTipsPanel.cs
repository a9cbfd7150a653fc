/// <summary>
/// Tutorial pop-up with gameplay tips; a milestone of the headquarters shows it.
/// </summary>
public class TutorialGameplayTipsPanel : TutorialBaseUIPanel
{
	public void Show()
	{
		ShowTutorialBasePanel();
	}
}
