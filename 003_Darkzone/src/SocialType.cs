/// <summary>
/// The social platforms a player can link.
/// </summary>
public enum SocialType
{
	FacebookMobile,
	FacebookStandalone,
	GooglePlayMobile,
	GooglePlayStandalone,
	GameCenter,
	Amazon,
	Steam
}
