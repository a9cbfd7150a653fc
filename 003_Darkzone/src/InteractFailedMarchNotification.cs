using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;

/// <summary>
/// A march could not do its work at its destination, for the server's error.
/// </summary>
public class InteractFailedMarchNotification : MarchNotification
{
	public Error error;

	public InteractFailedMarchNotification(Notification notification) : base(notification)
	{
		error = (Error)ParseInt("error");
	}
}
