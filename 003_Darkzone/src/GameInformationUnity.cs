using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Config.Client;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Loading;
using BelsaNex.ClientUnity.Platform;
using BelsaNex.ClientUnity.Utils;
using UnityEngine;

/// <summary>
/// The game information of the Unity build: Unity's data folder and device, the platform providers and
/// SDK init steps of the loading chain. The device id and login key are the ones saved in the game
/// manager's config file unless set here; a new install saves its device id (as the id provider keeps
/// it) with a new random key there on its first login.
/// </summary>
public class GameInformationUnity : GameInformation, ISDKInitProcessProvider, IPlatformProviderInformation
{
	private readonly IPlatformProvider[] platformProviders;
	private List<ISDKInitProcess> sdkInitProcesses = new List<ISDKInitProcess>();
	private readonly string deviceUniqueId;
	private IGameManager gameManager;
	private string deviceUid;
	private string loginKey;

	public GameInformationUnity(IServerEnvironment serverEnvironment, IDeviceUniqueIdProvider deviceUniqueIdProvider, IPlatformProvider[] platformProviders)
		: base(serverEnvironment)
	{
		this.platformProviders = platformProviders;
		PersistentDataPath = Application.persistentDataPath;
		UserAgent = SystemInfo.deviceModel + "; " + SystemInfo.operatingSystem + "; " + GameBuildInfo.buildVersion;
		deviceUniqueId = deviceUniqueIdProvider.GetDeviceUniqueId(SystemInfo.deviceUniqueIdentifier);
	}

	public override string DeviceUID
	{
		get
		{
			if (deviceUid != null)
			{
				return deviceUid;
			}
			ConfigFile configFile = gameManager != null ? gameManager.ConfigFile : null;
			return configFile != null && !string.IsNullOrEmpty(configFile.Hwid) ? configFile.Hwid : deviceUniqueId;
		}
		set { deviceUid = value; }
	}

	public override string LoginKey
	{
		get
		{
			if (loginKey != null)
			{
				return loginKey;
			}
			ConfigFile configFile = gameManager != null ? gameManager.ConfigFile : null;
			if (configFile == null)
			{
				return null;
			}
			if (string.IsNullOrEmpty(configFile.Key))
			{
				configFile.Hwid = DeviceUID;
				configFile.Key = CommonTextUtils.GenerateRandomKey();
				ConfigFile.Save(configFile, GetDataStorePath(ConfigFile.ConfigFileName));
			}
			return configFile.Key;
		}
		set { loginKey = value; }
	}

	public void SetGameManager(IGameManager gameManager)
	{
		this.gameManager = gameManager;
	}

	public void SetSDKInitProcesses(ISDKInitProcess[] processes)
	{
		sdkInitProcesses = new List<ISDKInitProcess>(processes);
	}

	public List<ISDKInitProcess> GetSDKInitProcesses()
	{
		return sdkInitProcesses;
	}

	public IPlatformProvider[] GetPlatformProviders()
	{
		return platformProviders;
	}
}
