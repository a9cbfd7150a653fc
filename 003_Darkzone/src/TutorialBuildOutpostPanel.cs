/// <summary>
/// Tutorial pop-up about building an outpost for the alliance; a milestone of engineering shows it.
/// </summary>
public class TutorialBuildOutpostPanel : TutorialBaseUIPanel
{
	public void Show()
	{
		ShowTutorialBasePanel();
	}
}
