/*
 * Supplies game information for running the client without Unity: construction sets the user agent
 * and device id, then builds a persistent data folder and creates it on disk.
 */
using System;
using System.IO;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Http;
using BelsaNex.ClientUnity.Core;

public class GameInformationStandAlone : GameInformation {
	public GameInformationStandAlone(IServerEnvironment environment) : base(environment)
	{
		this.Init();
	}

	protected void Init()
	{
		base.UserAgent = "Debug Dark Zone Client";
		this.DeviceUID = "YOUR_DEBUG_DEVICE_UID";
		CreateApplicationFolderTemp();
	}

	private void CreateApplicationFolderTemp()
	{
		string tempDataPath =
            System.Environment.GetFolderPath(
                System.Environment.SpecialFolder.CommonApplicationData);

		// Steps up one level from the common application data folder before appending the
		// subfolders.
		tempDataPath = Directory.GetParent(tempDataPath).ToString();

		this.PersistentDataPath = tempDataPath + "\\LocalLow\\Sample Interactive\\MeltaTro\\";

		Directory.CreateDirectory(this.PersistentDataPath);
	}
}
