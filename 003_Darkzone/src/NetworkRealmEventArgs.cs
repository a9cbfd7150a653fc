using System;

/// <summary>
/// A realm event received from the server.
/// </summary>
public class NetworkRealmEventArgs : EventArgs
{
	public readonly NetworkRealmEvent realmEvent;

	public NetworkRealmEventArgs(NetworkRealmEvent realmEvent)
	{
		this.realmEvent = realmEvent;
	}
}
