namespace BelsaNex.ClientUnity.Net.Notifications
{
	/// <summary>
	/// The displayable data of a notification the server sent.
	/// </summary>
	public interface INotification
	{
	}
}
