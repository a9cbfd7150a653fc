// Stand-in for Amazon GameCircle and Login with Amazon (AGSClient, AGSAchievementsClient,
// GameCircleSocial, LoginWithAmazonAuthManager): the service is ready and the player signed in only
// while the setting SDK_LOCAL_USER names a local user; no overlay is shown. Nothing reaches the network.
using System;
using Sdk;

public static class AGSClient
{
	public static bool IsServiceReady()
	{
		return LocalUser.Current != null;
	}
}

public class AGSUpdateAchievementResponse
{
	public string achievementId;
	public string error;

	public bool IsError()
	{
		return !string.IsNullOrEmpty(error);
	}
}

public static class AGSAchievementsClient
{
	public static event Action<AGSUpdateAchievementResponse> UpdateAchievementCompleted;

	public static void ShowAchievementsOverlay()
	{
	}
}

public class GameCircleSocial
{
	public static GameCircleSocial Instance { get; } = new GameCircleSocial();

	public void RequestLocalPlayer(Action<bool> callback)
	{
		callback?.Invoke(AGSClient.IsServiceReady());
	}
}

/// <summary>The game registers no answer handlers with this plug-in, so its calls answer nothing.</summary>
public static class LoginWithAmazonAuthManager
{
	public static void Authorize()
	{
	}

	public static void GetToken()
	{
	}
}
