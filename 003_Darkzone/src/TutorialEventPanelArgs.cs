using UnityEngine;

/// <summary>
/// A panel was opened or closed.
/// </summary>
public class TutorialEventPanelArgs : TutorialEventArgs
{
	public readonly MonoBehaviour panel;
	public readonly bool opened;

	public TutorialEventPanelArgs(MonoBehaviour panel, bool isOpen = true) : base(TutorialEventType.Panel)
	{
		this.panel = panel;
		this.opened = isOpen;
	}

	/// <summary>
	/// True when the panel is a T and was opened (isOpen true) or closed (isOpen false).
	/// </summary>
	public bool ValidatePanel<T>(bool isOpen)
	{
		return panel is T && opened == isOpen;
	}
}
