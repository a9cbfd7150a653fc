// The program's start, doing Unity's part: registers the game scene's root behaviours with the engine
// stand-in, creates the first scene's root objects (UnityLoader, the purchasing, social, sound and music
// managers, the loading scene, the ad SDK's object with the ad manager) and runs frames until the game
// scene is reached with the player loaded, then quits. The player's taps (the legal consent) are made here too. With the
// setting DARKZONE_SERVER unset it hosts the server stand-in (stubs/GameServer) in this process on a
// loopback port; "--refuse" makes that server refuse the game socket's connections, to show the
// client's own error path.
using System;
using BelsaNex.ClientFramework.Net.Event;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Loading;
using BelsaNex.ONE;
using GameServerStandIn;
using MeltaTro.Scene;
using MeltaTro.UI;
using Scripts.Purchasing;
using SocialHandling;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static class Program
{
	public const string GameSceneName = "Game";
	private const double TimeoutSeconds = 120;

	public static int Main(string[] args)
	{
		GameServer server = null;
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(GameBuildInfo.ServerSetting)))
		{
			server = new GameServer().Start(GameServer.PortFromSettings());
			server.RefuseConnections = Array.IndexOf(args, "--refuse") >= 0;
			Environment.SetEnvironmentVariable(GameBuildInfo.ServerSetting, server.Address);
		}
		try
		{
			return Run() ? 0 : 1;
		}
		finally
		{
			Host.Shutdown();
			Console.WriteLine("Quit");
			if (server != null)
			{
				server.Dispose();
			}
		}
	}

	private static bool Run()
	{
		Console.WriteLine("Server: " + Environment.GetEnvironmentVariable(GameBuildInfo.ServerSetting));
		Host.RegisterScene(GameSceneName, typeof(GameScene), typeof(MusicManager));
		Host.RegisterScene(UnityUtils.LoginSceneName, LoginSceneData, typeof(UnityLoader), typeof(PurchasingManager),
			typeof(SocialManager), typeof(SoundManager), typeof(MusicManager), typeof(LoadingScene), typeof(IronSourceEvents));

		Host.CreateSceneObject("UnityLoader", typeof(UnityLoader));
		Host.CreateSceneObject("PurchasingManager", typeof(PurchasingManager));
		Host.CreateSceneObject("SocialManager", typeof(SocialManager));
		Host.CreateSceneObject("SoundManager", typeof(SoundManager));
		Host.CreateSceneObject("MusicManager", typeof(MusicManager));
		bool playerInitialised = false;
		GameManager.Instance.OnSessionInitEvent += session =>
		{
			session.GetLoadingManager().LoadingStateChanged += (sender, e) => Console.WriteLine("Loading state: " + ((LoadingStateEvent)e).loadingState);
			session.PlayerInitEvent += (sender, e) => playerInitialised = true;
		};
		GameManager.Instance.GetNetworkHandler().DesyncEvent += (sender, e) => Console.WriteLine("Desync: " + ((DesyncEventArgs)e).error);

		LoadingScene loadingScene = Host.CreateSceneObject("LoadingScene", typeof(LoadingScene)).GetComponent<LoadingScene>();
		loadingScene.levelName = GameSceneName;
		loadingScene.GetResourceManager().Add(AddNotificationResources(loadingScene));
		Host.CreateSceneObject("IronSourceEvents", typeof(IronSourceEvents), typeof(SupersonicManager));

		NotificationBox errorBox = null;
		bool done = Host.RunUntil(() =>
		{
			TapThroughConsent();
			errorBox = ShownPanel() as NotificationBox;
			return playerInitialised || errorBox != null || Host.QuitRequested;
		}, TimeoutSeconds);

		if (errorBox != null)
		{
			foreach (Text text in errorBox.GetComponentsInChildren<Text>())
			{
				if (!string.IsNullOrEmpty(text.text))
				{
					Console.WriteLine("Shown to the player: " + text.text);
				}
			}
			return false;
		}
		if (!done || !playerInitialised)
		{
			Console.WriteLine("The game scene was not reached in " + TimeoutSeconds + " s");
			return false;
		}

		MeltaTro.Data.Player player = MeltaTro.Data.Player.GetCurrentPlayer();
		Console.WriteLine("Game scene reached: " + (GameScene.Get() != null) + ", player " + player.GetUniqueId() + " loaded");
		Application.Quit();
		return true;
	}

	/// <summary>
	/// The player's taps on the legal consent screen: tick the box, then accept.
	/// </summary>
	private static void TapThroughConsent()
	{
		LegalConsentPanel consentPanel = ShownPanel() as LegalConsentPanel;
		if (consentPanel != null && consentPanel != tappedConsentPanel)
		{
			tappedConsentPanel = consentPanel;
			Console.WriteLine("Legal consent: accepted");
			consentPanel.OnCheckBoxToggle();
			consentPanel.OnAcceptClicked();
		}
	}

	private static LegalConsentPanel tappedConsentPanel;

	/// <summary>
	/// The first scene's data when UnityUtils.RestartGame loads it again (its roots are the ones the start
	/// makes): the loading scene's next scene and notification box resources, the ad manager beside the
	/// ad SDK's object. The singletons among the roots keep the first ones.
	/// </summary>
	private static void LoginSceneData(GameObject root)
	{
		foreach (LoadingScene loadingScene in root.GetComponents<LoadingScene>())
		{
			loadingScene.levelName = GameSceneName;
			AddNotificationResources(loadingScene);
		}
		if (root.GetComponents<IronSourceEvents>().Length > 0)
		{
			root.AddComponent<SupersonicManager>();
		}
	}

	/// <summary>
	/// The loading scene's notification box resources, as its scene file holds them under the scene's
	/// resource manager: the box prefab (a placeholder), a blank sprite and a colour for each
	/// NotificationStyle and a blank sprite for each button colour. The client's error boxes need them.
	/// A resource map registers itself when it wakes; one made after the scene woke is added by the caller.
	/// </summary>
	private static NotificationBoxResources AddNotificationResources(AbstractScene scene)
	{
		NotificationBoxResources resources = Host.CreateSceneObject("NotificationBoxResources", typeof(NotificationBoxResources)).GetComponent<NotificationBoxResources>();
		int styles = Enum.GetValues(typeof(NotificationStyle)).Length;
		resources.resourceName = "notification_panel_resources";
		resources.notificationBackgrounds = BlankSprites(styles);
		resources.notificationIcons = BlankSprites(styles);
		resources.notificationColors = new Color[styles];
		resources.buttonSprites = BlankSprites(Enum.GetValues(typeof(NotificationBoxButtonColor)).Length);
		resources.transform.SetParent(scene.GetResourceManager().transform);
		return resources;
	}

	private static Sprite[] BlankSprites(int count)
	{
		Sprite[] sprites = new Sprite[count];
		for (int i = 0; i < count; i++)
		{
			sprites[i] = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
		}
		return sprites;
	}

	/// <summary>
	/// The panel the player sees: the current panel of the current activity.
	/// </summary>
	private static IPanel ShownPanel()
	{
		IActivity activity = ActivityManager.GetActivityManager().GetActivity();
		return activity != null ? activity.GetCurrentPanel() : null;
	}
}
