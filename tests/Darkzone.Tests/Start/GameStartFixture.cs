using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Event;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Loading;
using GameServerStandIn;
using LitJson;
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine.StandIn;

namespace Darkzone.Tests.Start
{
	/// <summary>
	/// Starts the game once for a test class, as the example does: a server stand-in in this process, a new
	/// install's data folder, the first scene's root objects, and frames until the game scene is reached with
	/// the player initialised (the legal consent is accepted on the way). A test class takes it as
	/// IClassFixture&lt;GameStartFixture&gt;; the test assembly runs one test at a time.
	/// </summary>
	public class GameStartFixture : IDisposable
	{
		public const double StartTimeoutSeconds = 60;
		private const string DataPathSetting = "UNITY_PERSISTENT_DATA_PATH";
		private const string Headquarters = "{\"subtype\":\"headquarters\",\"uid\":3001,\"position\":0,\"level\":1}";

		public readonly GameServer Server;
		public readonly string PersistentDataPath;
		public readonly List<LoadingState> LoadingStates = new List<LoadingState>();
		public readonly List<Error> Desyncs = new List<Error>();
		private readonly string previousDataPath;
		private bool playerInitialised;

		public GameStartFixture() : this(false)
		{
		}

		/// <summary>
		/// With refuseConnections the server stand-in closes the game socket at once; the start then
		/// stops at the client's desync and the constructor doesn't throw.
		/// </summary>
		protected GameStartFixture(bool refuseConnections)
		{
			PersistentDataPath = Path.Combine(Path.GetTempPath(), "darkzone-tests", Guid.NewGuid().ToString("N"));
			previousDataPath = Environment.GetEnvironmentVariable(DataPathSetting);
			Environment.SetEnvironmentVariable(DataPathSetting, PersistentDataPath);
			Server = new GameServer().Start();
			Server.RefuseConnections = refuseConnections;
			Environment.SetEnvironmentVariable(GameBuildInfo.ServerSetting, Server.Address);
			Environment.SetEnvironmentVariable(SupportPanel.SupportUrlSetting, Server.Address + "/support/ticket");

			if (!NewPlayer)
			{
				lock (Server.State.Lock)
				{
					((IList)Server.State.Player["cities"][0]["structures"]).Insert(0, JsonMapper.ToObject(Headquarters));
				}
			}
			Arrange(Server);

			GameStart.Begin(manager =>
			{
				manager.GetNetworkHandler().DesyncEvent += (sender, e) => Desyncs.Add(((DesyncEventArgs)e).error);
				manager.OnSessionInitEvent += session =>
				{
					session.GetLoadingManager().LoadingStateChanged += (sender, e) => LoadingStates.Add(((LoadingStateEvent)e).loadingState);
					session.PlayerInitEvent += (sender, e) => playerInitialised = true;
				};
			});

			bool started = RunUntil(() =>
			{
				GameStart.TapThroughConsent();
				return playerInitialised && GameScene.Get() != null || refuseConnections && Desyncs.Count > 0;
			}, StartTimeoutSeconds);
			if (!started && !refuseConnections)
			{
				Dispose();
				throw new InvalidOperationException("The game did not start; loading states: " + string.Join(", ", LoadingStates));
			}
		}

		/// <summary>
		/// True: the server's new player as it is (no headquarters: tutorial 1 has the player build it); else the
		/// player has what tutorial 1 builds, its level-1 headquarters (uid 3001), in the server's state.
		/// </summary>
		protected virtual bool NewPlayer { get { return false; } }

		public GameSession Session { get { return GameSession.GetCurrentSession(); } }

		public Player Player { get { return Player.GetCurrentPlayer(); } }

		public GameScene Scene { get { return GameScene.Get(); } }

		/// <summary>
		/// Runs frames until done() (commands answered, timers run, ...); true if it came in time.
		/// </summary>
		public bool RunUntil(Func<bool> done, double timeoutSeconds = 10)
		{
			return Host.RunUntil(done, timeoutSeconds);
		}

		/// <summary>
		/// Sets the server stand-in's state before the client starts (a test class's own fixture overrides it).
		/// </summary>
		protected virtual void Arrange(GameServer server)
		{
		}

		public void Dispose()
		{
			Host.Shutdown();
			EndTimers();
			Server.Dispose();
			Environment.SetEnvironmentVariable(GameBuildInfo.ServerSetting, null);
			Environment.SetEnvironmentVariable(SupportPanel.SupportUrlSetting, null);
			Environment.SetEnvironmentVariable(DataPathSetting, previousDataPath);
			try
			{
				Directory.Delete(PersistentDataPath, true);
			}
			catch (IOException)
			{
			}
		}

		/// <summary>
		/// The game's timers (a training, a healing, a research, an upgrade under way) are held by the framework's
		/// process-wide TimerManager, which the game's teardown leaves as they are; they end with the process, as
		/// this start's game does. Left there, the next class's game would complete them on its own clock: a
		/// healing adds its units to that player's home (TroopTimer, ProductionQueue.ProduceAll) and a research
		/// counts as under way (ResearchUtils.IsPlayerResearching), neither of them on its server.
		/// </summary>
		private static void EndTimers()
		{
			foreach (ITimer timer in TimerManager.Instance().GetTimers())
				TimerManager.RemoveTimer(timer);
		}
	}
}
