using System;
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.AssetBundles;
using BelsaNex.ClientUnity.Bookmark;
using BelsaNex.ClientUnity.Config.Client;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Loading;
using BelsaNex.ClientUnity.Net;
using BelsaNex.ClientUnity.Scene;

namespace BelsaNex.ClientUnity.Core
{
	/// <summary>
	/// The game's manager: owns the network handler, scene manager and bookmarks for the whole run, and
	/// one game session at a time, made by the session handler when the game starts.
	/// </summary>
	public class GameManager : IGameManager
	{
		public static bool IsUnity { get; set; }

		public static GameManager Instance { get; private set; }

		public event GameSessionChanged OnSessionInitEvent;

		private readonly NetworkHandler networkHandler;
		private readonly GameSceneManager sceneManager;
		private readonly NetworkStateReporter networkStateReporter;
		private IGameInformationProvider gameInformationProvider;
		private IGameSessionHandler sessionHandler;
		private IMoldManager moldManager;
		private IAssetBundleManager assetBundleManager;
		private ILegalConsentProvider legalConsentProvider;
		private ILogger logger = new ConsoleLogger();
		private IGameSession gameSession;

		public GameManager()
		{
			Instance = this;
			networkHandler = new NetworkHandler();
			sceneManager = new GameSceneManager();
			networkStateReporter = new NetworkStateReporter(this);
			BookmarkManager = new BookmarkManager();
		}

		public InstanceManager InstanceManager { get; private set; }

		public BookmarkManager BookmarkManager { get; private set; }

		public ConfigFile ConfigFile { get; set; }

		public static IGameSession GetGameSessionHelper()
		{
			return Instance != null ? Instance.GetGameSession() : null;
		}

		public static NetworkHandler GetNetworkHandlerHelper()
		{
			return Instance != null ? Instance.GetNetworkHandler() : null;
		}

		public static GameSceneManager GetSceneManagerHelper()
		{
			return Instance != null ? Instance.GetSceneManager() : null;
		}

		public static NetworkStateReporter GetNetworkStateReporter()
		{
			return Instance != null ? Instance.networkStateReporter : null;
		}

		public NetworkHandler GetNetworkHandler()
		{
			return networkHandler;
		}

		public IMoldManager GetMoldManager()
		{
			return moldManager;
		}

		public GameSceneManager GetSceneManager()
		{
			return sceneManager;
		}

		public ILegalConsentProvider GetLegalConsentProvider()
		{
			return legalConsentProvider;
		}

		public void SetLegalConsentProvider(ILegalConsentProvider legalConsentProvider)
		{
			this.legalConsentProvider = legalConsentProvider;
		}

		public IGameInformationProvider GetGameInformationProvider()
		{
			return gameInformationProvider;
		}

		public IAssetBundleManager GetAssetBundleManager()
		{
			return assetBundleManager;
		}

		/// <summary>
		/// The network handler reads the device, key and server address for its login from the same
		/// provider.
		/// </summary>
		public void SetGameInformationProvider(IGameInformationProvider provider)
		{
			gameInformationProvider = provider;
			networkHandler.SetGameInformationProvider(provider);
		}

		public void SetGameSessionHandler(IGameSessionHandler sessionHandler)
		{
			this.sessionHandler = sessionHandler;
		}

		public void SetMoldManager(IMoldManager moldManager)
		{
			this.moldManager = moldManager;
		}

		public void SetInstanceManager(IInstanceManager instanceManager)
		{
			InstanceManager = (InstanceManager)instanceManager;
		}

		public void SetAssetBundleManager(IAssetBundleManager assetBundleManager)
		{
			this.assetBundleManager = assetBundleManager;
		}

		public void SetLogger(ILogger logger)
		{
			this.logger = logger;
		}

		public ILogger GetLogger()
		{
			return logger;
		}

		public IGameSession GetGameSession()
		{
			return gameSession;
		}

		/// <summary>
		/// Replaces any running session with a new one from the session handler; the loading starts
		/// when the session's LoadGame is called.
		/// </summary>
		public void StartGame()
		{
			StopGame();

			gameSession = sessionHandler.CreateGameSession();
			gameSession.Init();

			if (OnSessionInitEvent != null)
			{
				OnSessionInitEvent(gameSession);
			}
		}

		public void StopGame()
		{
			if (gameSession != null)
			{
				gameSession.Dispose();
				gameSession = null;
			}
		}

		/// <summary>
		/// Ends the session and the connection; the manager stays the instance while the program ends.
		/// </summary>
		public void QuitGame()
		{
			StopGame();
			networkHandler.Dispose();
		}
	}
}
