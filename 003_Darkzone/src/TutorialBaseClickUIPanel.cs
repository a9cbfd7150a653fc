using UnityEngine.UI;

/// <summary>
/// A tutorial pop-up with one button; a click on it is told to the tutorial as a click event.
/// </summary>
public class TutorialBaseClickUIPanel : TutorialBaseUIPanel
{
	public Button button;

	private void Start()
	{
		button.onClick.AddListener(OnButtonClick);
	}

	public Button GetButton()
	{
		return button;
	}

	private void OnButtonClick()
	{
		PlayerEvents.FireTutorialEvent(new TutorialEventClickArgs(button));
	}
}
