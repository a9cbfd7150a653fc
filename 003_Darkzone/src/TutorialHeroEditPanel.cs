/// <summary>
/// Tutorial pop-up that points the player at their hero's avatar; a milestone of the command post shows it.
/// </summary>
public class TutorialHeroEditPanel : TutorialBaseUIPanel
{
	public void Show()
	{
		ShowTutorialBasePanel();
	}
}
