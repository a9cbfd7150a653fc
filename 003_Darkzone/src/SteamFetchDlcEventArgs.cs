using System;
using System.Collections.Generic;

/// <summary>
/// The Steam DLC data fetched from the server, by app id.
/// </summary>
public class SteamFetchDlcEventArgs : EventArgs
{
	public readonly Dictionary<int, SteamDLCData> dlcData;

	public SteamFetchDlcEventArgs(Dictionary<int, SteamDLCData> dlcData)
	{
		this.dlcData = dlcData;
	}
}
