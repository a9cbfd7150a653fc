namespace BelsaNex.ClientUnity.Data.Interfaces
{
	/// <summary>
	/// The signed-in user of a platform, which a platform provider checks against the player.
	/// </summary>
	public interface IPlatformUserData
	{
	}
}
