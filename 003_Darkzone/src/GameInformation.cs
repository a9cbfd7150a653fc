using System.Globalization;
using System.IO;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Core;
using UnityEngine;

/// <summary>
/// The device, login and server details that the framework sends with its requests. The last one
/// made is the game's, given by Get.
/// </summary>
public class GameInformation : IGameInformationProvider
{
	private static GameInformation instance;

	private IServerEnvironment serverEnvironment;

	public GameInformation(IServerEnvironment serverEnvironment)
	{
		this.serverEnvironment = serverEnvironment;
		instance = this;
	}

	public static GameInformation Get()
	{
		return instance;
	}

	public static string GetPersistentDataPath()
	{
		return instance != null ? instance.PersistentDataPath : null;
	}

	public string UserAgent { get; set; }

	public virtual string DeviceUID { get; set; }

	public virtual string LoginKey { get; set; }

	public string PersistentDataPath { get; set; }

	public MemoryAvailability MemoryAvailability { get; set; }

	public IServerEnvironment GetServerEnvironment()
	{
		return serverEnvironment;
	}

	public void SetServerEnvironment(IServerEnvironment serverEnvironment)
	{
		this.serverEnvironment = serverEnvironment;
	}

	/// <summary>
	/// The two-letter code of the device's language, e.g. "en"; English when the system's is not known.
	/// </summary>
	public virtual string GetUserLanguageCode()
	{
		string language = Application.systemLanguage.ToString();
		foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
		{
			if (culture.EnglishName == language)
			{
				return culture.TwoLetterISOLanguageName;
			}
		}
		return "en";
	}

	public virtual string GetPlatform()
	{
		return Application.platform.ToString();
	}

	public string GetDeviceUid()
	{
		return DeviceUID;
	}

	public string GetUserAgent()
	{
		return UserAgent;
	}

	public string GetPersistentPath()
	{
		return PersistentDataPath;
	}

	public string GetLoginKey()
	{
		return LoginKey;
	}

	public string GetDataStorePath(string fileName)
	{
		return Path.Combine(PersistentDataPath, fileName);
	}
}
