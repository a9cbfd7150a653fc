/// <summary>
/// How a tutorial runs; Normal is the default, zero value.
/// </summary>
public enum TutorialType
{
	Normal,
	Short,
	Disabled
}
