using System;
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Data.Resource;
using BelsaNex.ClientUnity.Data.Watcher;
using BelsaNex.ClientUnity.Loading;
using BelsaNex.ClientUnity.Net.Event;
using BelsaNex.ClientUnity.Net.Session;
using BelsaNex.ClientUnity.Scene;
using MeltaTro.ChatSystem;
using MeltaTro.Data;

/// <summary>
/// One play session: its loading chain, the player it loads and the caches and events that live as
/// long as that player. The player is taken from the loading chain when it completes, and the scene
/// is initialised for it when the game scene starts.
/// </summary>
public class GameSession : IGameSession
{
	public event EventHandler SceneInitEvent;
	public event EventHandler PlayerInitEvent;

	private readonly IGameManager gameManager;
	private LoadingManager loadingManager;
	private ResourceProducer resourceProducer;
	private NetworkEventHandler networkEventHandler;
	private NetworkStatistics networkStatistics;
	private NetworkHistory networkHistory;
	private AllianceSystemCache allianceSystemCache;
	private PlayerSystemCache playerCache;
	private ToplistSystemCache toplistCache;
	private PlayerEvents playerEvents;
	private IPlayer player;
	private ServerConfig serverConfig;

	public WatcherManager watcherManager;
	public RealmController realmController;
	public NetProcessor netProcessor;
	public ChatManager chatManager;

	public GameSession(IGameManager gameManager)
	{
		this.gameManager = gameManager;
	}

	public bool IsDisposed { get; private set; }

	public LoadingManager LoadingManager { get { return loadingManager; } }

	public ResourceProducer ResourceProducer { get { return resourceProducer; } }

	public NetworkEventHandler NetworkEventHandler { get { return networkEventHandler; } }

	public static GameSession GetCurrentSession()
	{
		return GameManager.GetGameSessionHelper() as GameSession;
	}

	public static ServerConfig GetCurrentServerConfig()
	{
		GameSession session = GetCurrentSession();
		return session != null ? session.GetServerConfig() : null;
	}

	public void Init()
	{
		loadingManager = new LoadingManager(gameManager);
		loadingManager.LoadingCompleted += OnLoadingCompleted;
		resourceProducer = new ResourceProducer();
		networkEventHandler = new NetworkEventHandler(gameManager);
		netProcessor = new NetProcessor(networkEventHandler);
		networkEventHandler.RegisterPacketHandler(new Darkzone.Net.NetworkRealmEventPacketHandler(networkEventHandler));
		networkEventHandler.RegisterPacketHandler(new Darkzone.Net.NetworkChatEventPacketHandler(networkEventHandler));
		watcherManager = new WatcherManager(gameManager);
		networkStatistics = new NetworkStatistics(gameManager.GetNetworkHandler());
		networkHistory = new NetworkHistory();
		networkHistory.Attach(gameManager.GetNetworkHandler());
		realmController = new RealmController();
		allianceSystemCache = new AllianceSystemCache();
		playerCache = new PlayerSystemCache();
		toplistCache = new ToplistSystemCache();
		playerEvents = new PlayerEvents();
		chatManager = new ChatManager();
		gameManager.GetSceneManager().SceneStartEvent += OnSceneStart;
	}

	public void LoadGame()
	{
		loadingManager.Start();
	}

	/// <summary>
	/// The loading chain hands over the server's config and the player it built.
	/// </summary>
	private void OnLoadingCompleted(object sender, EventArgs e)
	{
		LoadingStateData state = ((LoadingStateEvent)e).state;
		if (state.GetConfig() != null)
		{
			SetServerConfig(state.GetConfig());
		}
		SetPlayer(state.GetPlayer());
		resourceProducer.Start();
	}

	/// <summary>
	/// The game scene's start initialises the loaded player's cities, timers and HUD.
	/// </summary>
	private void OnSceneStart(IScene scene)
	{
		if (player != null && scene.GetState() == SceneState.Game && SceneInitEvent != null)
		{
			SceneInitEvent(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Called by the player's controller once the scene is initialised for the player: the chat rooms
	/// are set up for the player, then the player's listeners are told.
	/// </summary>
	public void OnPlayerInitialised()
	{
		chatManager.Init();
		if (PlayerInitEvent != null)
		{
			PlayerInitEvent(this, EventArgs.Empty);
		}
	}

	public IPlayer GetPlayer()
	{
		return player;
	}

	/// <summary>
	/// A new player gets its own controller; the one it replaces is disposed.
	/// </summary>
	public void SetPlayer(IPlayer player)
	{
		if (this.player == player)
		{
			return;
		}
		if (this.player != null)
		{
			this.player.Dispose();
		}
		this.player = player;
		Player gamePlayer = player as Player;
		if (gamePlayer != null)
		{
			gamePlayer.Controller = new PlayerController();
		}
	}

	public ServerConfig GetServerConfig()
	{
		return serverConfig;
	}

	public void SetServerConfig(ServerConfig serverConfig)
	{
		this.serverConfig = serverConfig;
	}

	public LoadingManager GetLoadingManager()
	{
		return loadingManager;
	}

	public ResourceProducer GetResourceProducer()
	{
		return resourceProducer;
	}

	public NetworkEventHandler GetNetworkEventHandler()
	{
		return networkEventHandler;
	}

	public WatcherManager GetWatcherManager()
	{
		return watcherManager;
	}

	public NetworkStatistics GetNetworkStatistics()
	{
		return networkStatistics;
	}

	public NetworkHistory GetNetworkHistory()
	{
		return networkHistory;
	}

	public RealmController GetRealmController()
	{
		return realmController;
	}

	public AllianceSystemCache GetAllianceSystemCache()
	{
		return allianceSystemCache;
	}

	public PlayerSystemCache GetPlayerCache()
	{
		return playerCache;
	}

	public ToplistSystemCache GetToplistCache()
	{
		return toplistCache;
	}

	public PlayerEvents GetPlayerEvents()
	{
		return playerEvents;
	}

	public void Dispose()
	{
		if (IsDisposed)
		{
			return;
		}
		IsDisposed = true;
		gameManager.GetSceneManager().SceneStartEvent -= OnSceneStart;
		loadingManager.LoadingCompleted -= OnLoadingCompleted;
		loadingManager.Dispose();
		chatManager.Dispose();
		SetPlayer(null);
		resourceProducer.Dispose();
		networkEventHandler.Dispose();
		watcherManager.Dispose();
		networkStatistics.Dispose();
		networkHistory.Detach();
		realmController.Dispose();
	}
}
