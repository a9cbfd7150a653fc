/// <summary>
/// Tutorial pop-up that asks the player to name their character; a milestone of the headquarters shows it.
/// </summary>
public class TutorialCharacterNamePanel : TutorialBaseUIPanel
{
	public void Show()
	{
		ShowTutorialBasePanel();
	}
}
