/// <summary>
/// The fade a ScreenSwitch records in currentState, or None.
/// </summary>
public enum ScreenSwitchState
{
	None,
	FadeIn,
	FadeOut
}
