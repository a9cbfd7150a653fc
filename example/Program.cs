// The program's start: runs the game from its first scene (GameStart) with the engine stand-in's frame
// loop, logging the loading states, until the game scene is reached with the player loaded, then quits.
// With the setting DARKZONE_SERVER unset it hosts the server stand-in (stubs/GameServer) in this process
// on a loopback port; "--refuse" makes that server refuse the game socket's connections, to show the
// client's own error path.
using System;
using BelsaNex.ClientFramework.Net.Event;
using BelsaNex.ClientUnity.Loading;
using GameServerStandIn;
using MeltaTro.Scene;
using MeltaTro.UI;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static class Program
{
	private const double TimeoutSeconds = 120;

	public static int Main(string[] args)
	{
		GameServer server = null;
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(GameBuildInfo.ServerSetting)))
		{
			server = new GameServer().Start(GameServer.PortFromSettings());
			server.RefuseConnections = Array.IndexOf(args, "--refuse") >= 0;
			Environment.SetEnvironmentVariable(GameBuildInfo.ServerSetting, server.Address);
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(SupportPanel.SupportUrlSetting)))
			{
				Environment.SetEnvironmentVariable(SupportPanel.SupportUrlSetting, server.Address + "/support/ticket");
			}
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
		bool playerInitialised = false;
		GameStart.Begin(manager =>
		{
			manager.OnSessionInitEvent += session =>
			{
				session.GetLoadingManager().LoadingStateChanged += (sender, e) => Console.WriteLine("Loading state: " + ((LoadingStateEvent)e).loadingState);
				session.PlayerInitEvent += (sender, e) => playerInitialised = true;
			};
			manager.GetNetworkHandler().DesyncEvent += (sender, e) => Console.WriteLine("Desync: " + ((DesyncEventArgs)e).error);
		});

		NotificationBox errorBox = null;
		bool done = Host.RunUntil(() =>
		{
			if (GameStart.TapThroughConsent())
			{
				Console.WriteLine("Legal consent: accepted");
			}
			errorBox = GameStart.ShownPanel() as NotificationBox;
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
}
