/// <summary>
/// The states DisplayStateChanged can report; Closed is the only one.
/// </summary>
public enum TutorialPanelDisplayState
{
	Closed
}
