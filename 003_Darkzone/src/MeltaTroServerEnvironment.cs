using System;
using BelsaNex.ClientFramework.Net.Common;

/// <summary>
/// The game's server environments. Each points at the server that the setting DARKZONE_SERVER
/// names (GameBuildInfo.ServerSetting); no address is built in.
/// </summary>
public static class MeltaTroServerEnvironment
{
	public static IServerEnvironment Dev()
	{
		return Create(ServerType.Dev);
	}

	public static IServerEnvironment Staging()
	{
		return Create(ServerType.Staging);
	}

	public static IServerEnvironment Live()
	{
		return Create(ServerType.Live);
	}

	private static IServerEnvironment Create(ServerType serverType)
	{
		string address = Environment.GetEnvironmentVariable(GameBuildInfo.ServerSetting);
		return new ServerEnvironment(serverType, address != null ? address.TrimEnd('/') : null, GameBuildInfo.assetBundleFolder, GameBuildInfo.buildVersion);
	}
}
