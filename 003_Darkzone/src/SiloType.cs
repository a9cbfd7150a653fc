/// <summary>
/// The missile silos of the realm by position, and Error for none.
/// </summary>
public enum SiloType
{
	TopLeft,
	TopCenter,
	TopRight,
	MiddleLeft,
	MiddleCenter,
	MiddleRight,
	BottomLeft,
	BottomCenter,
	BottomRight,
	Error
}
