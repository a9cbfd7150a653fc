/// <summary>
/// Names three UI resolution modes: PC, high resolution and mobile.
/// </summary>
public enum UIResolutionMode
{
	PC,
	HighResolution,
	Mobile
}
