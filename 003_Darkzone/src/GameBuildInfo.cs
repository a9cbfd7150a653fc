using System;
using BelsaNex.ClientFramework.Net.Common;
using UnityEngine;

/// <summary>
/// What this build of the game is and which server it talks to. The server's address comes from the
/// setting DARKZONE_SERVER (e.g. http://127.0.0.1:5050).
/// </summary>
public static class GameBuildInfo
{
	public const string ServerSetting = "DARKZONE_SERVER";
	public const string facebookGraphVersion = "v3.0";
	public const string assetBundleFolder = "/bundles/";

	public static string buildVersion
	{
		get { return Application.version; }
	}

	public static IServerEnvironment serverEnvironment
	{
		get
		{
			string address = Environment.GetEnvironmentVariable(ServerSetting);
			return new ServerEnvironment(ServerType.Dev, address != null ? address.TrimEnd('/') : null, assetBundleFolder, buildVersion);
		}
	}
}
