using System.Collections.Generic;
using BelsaNex.ClientUnity.Core;

/// <summary>
/// Records the network history of every game session since it was started: each new session
/// closes the one before and begins a NetworkSession on the manager's network handler. There is no
/// recorder until Start is called (the debug menu does, where it is in the scene).
/// </summary>
public class NetworkSessionRecorder
{
	private static NetworkSessionRecorder instance;

	private readonly IGameManager gameManager;
	private readonly List<NetworkSession> networkSessions = new List<NetworkSession>();
	private NetworkSession currentSession;

	private NetworkSessionRecorder(IGameManager gameManager)
	{
		this.gameManager = gameManager;
		gameManager.OnSessionInitEvent += OnSessionInit;
		if (gameManager.GetGameSession() != null)
		{
			OnSessionInit(gameManager.GetGameSession());
		}
	}

	/// <summary>
	/// Null while no recorder has been started.
	/// </summary>
	public static NetworkSessionRecorder Instance()
	{
		return instance;
	}

	/// <summary>
	/// The recorder of the game manager: a game manager made anew (a new start in the same process) gets
	/// a recorder of its own.
	/// </summary>
	public static NetworkSessionRecorder Start(IGameManager gameManager)
	{
		if ((instance == null || instance.gameManager != gameManager) && gameManager != null)
		{
			instance = new NetworkSessionRecorder(gameManager);
		}
		return instance;
	}

	public NetworkSession GetCurrentSessionHistory()
	{
		return currentSession;
	}

	public List<NetworkSession> GetNetworkSessions()
	{
		return networkSessions;
	}

	private void OnSessionInit(IGameSession session)
	{
		if (currentSession != null)
		{
			currentSession.Close();
		}
		currentSession = new NetworkSession();
		currentSession.Attach(gameManager.GetNetworkHandler());
		networkSessions.Add(currentSession);
	}
}
