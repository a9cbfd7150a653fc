/// <summary>
/// Picks whether news content is shown as plain Text (0) or as Bullets (1).
/// </summary>
public enum NewsContentType
{
	Text,
	Bullets
}
