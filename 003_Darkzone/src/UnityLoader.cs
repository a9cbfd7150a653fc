/*
 * Boots the client once per process and then drives it. Awake builds a game manager and wires in
 * platform, logging, language, network and activity services before publishing it through
 * GameClient; Start adds the network state handler and the HTTPS certificate check. While the
 * client runs, Update drains the message queue each frame and a repeating invoke ticks the timer
 * manager twice a second. Pause and resume callbacks notify the server over TCP, pause or keep the
 * packet handler and can force a resync after a long absence. OnDestroy sends a quit packet and
 * disposes the network layer.
 */
using System;
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Tcp;
using BelsaNex.ClientFramework.Net.Tcp.Packet;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Loading;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Loader;
using BelsaNex.ClientUnity.Net;
using BelsaNex.ClientUnity.Platform;
using BelsaNex.ClientUnity.UI.Panels;
using BelsaNex.ClientUnity.Common;
using UnityEngine;
using MeltaTro.Platform;
using Performance;
using Scripts.Purchasing;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Ixmerix.KeyChain;
using BelsaNex.ONE;

public class UnityLoader : MonoBehaviour
{
	/// <summary>
	/// Holds the first loader; any later copy destroys itself in Awake.
	/// </summary>
	private static UnityLoader instance = null;

	public MeltaTroConsentProvider consentProvider;
	public UnityNetworkStateHandler networkStateHandler;
	public UnityHttpHandler unityHttpHandler;
	
	bool disposed = false;
	
	DateTime lastPauseTime;
	/// <summary>
	/// A resume after at least this many seconds away can force a resync in OnApplicationPause.
	/// </summary>
	const int pauseTimeOutSeconds = 120;
	
	public void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			// Marking the copy as disposed makes its OnDestroy return early, so destroying a
			// duplicate does not tear down the shared network handler or quit the game.
			disposed = true;
			Destroy(gameObject);
			return;
		}
		
        // Kept across scene loads so the timer loop and the application callbacks survive scene
        // changes.
        DontDestroyOnLoad(gameObject);
		
		GameManager.IsUnity = true;
		IGameManager manager = new GameManager ();
		
		GameInformationUnity gameInfo = new GameInformationUnity (GameBuildInfo.serverEnvironment, new IOSKeyChainProvider (), new IPlatformProvider[]{ new SteamPlatformProvider () });
		gameInfo.SetSDKInitProcesses (new ISDKInitProcess[]{ new FacebookInitProcess (), new SteamInitProcess (), new GooglePlayGamesInitProcess () });
		gameInfo.SetGameManager (manager);
		gameInfo.MemoryAvailability = MemoryDefines.DefineMemoryAvailability();
		
		manager.SetGameInformationProvider (gameInfo);
		manager.SetGameSessionHandler (new GameSessionHandler ());
		
		MoldManager moldManager = MoldManagerInit.Init ();
		manager.SetMoldManager (moldManager);
		manager.SetInstanceManager (new InstanceManager (moldManager));

		UnityLogger unityLogger = new UnityLogger (false);
		manager.SetLogger (unityLogger);
		FrameworkLogger.Instance ().SetLogger (unityLogger);
		NetLogger.LogLevel = LogLevel.ERROR;

        LanguageContext.Instance.LanguageLoader = new UnityLanguageLoader (null, gameInfo.PersistentDataPath);
        LanguageContext.Instance.SetDefaultLanguageCode ("en-US");
		
		manager.GetNetworkHandler().SetHttpHandler (unityHttpHandler);
		manager.SetLegalConsentProvider (consentProvider);
		
		ActivityManager.GetActivityManager().ActivityPresenter = new UnityActivityPresenter (new MeltaTroPanelPresenterProvider());
		// Published last, after every service is set, so the manager that other code reads from
		// GameClient is already fully configured.
		GameClient.SetManager (manager);
	}

    public void Start()
    {
        if(networkStateHandler == null)
        {
            // Built here only if none was assigned on the component. GameClient.GetManager is
            // already set because Awake ran first.
            networkStateHandler = new UnityNetworkStateHandler (GameClient.GetManager());
        }
		
		ServicePointManager.ServerCertificateValidationCallback = ValidateCertificate;
		
		// Starting the clock here gives the first resume a reference time even if no pause was
		// recorded.
		lastPauseTime = DateTime.Now;
    }
	
	private bool ValidateCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) 
	{
		// A name mismatch or a missing certificate is rejected outright, whatever the chain
		// reports.
		if((sslPolicyErrors & (SslPolicyErrors.RemoteCertificateNameMismatch | SslPolicyErrors.RemoteCertificateNotAvailable)) != 0)
		{
			return false;
		}

		if(sslPolicyErrors != SslPolicyErrors.None)
		{
			if (chain == null)
				return false;

			// Other policy errors get a second look. Each chain status other than
			// RevocationStatusUnknown rebuilds the chain with online revocation checks over the
			// whole chain, allowing up to one minute for retrieval, and a failed rebuild rejects
			// the connection. Statuses that are only RevocationStatusUnknown are accepted.
			for (int i = 0; i < chain.ChainStatus.Length; i++)
			{
				if (chain.ChainStatus [i].Status != X509ChainStatusFlags.RevocationStatusUnknown) 
				{
					chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
					chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
					chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0,1,0);
					chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;
				
					bool chainIsValid = chain.Build ((X509Certificate2)certificate); 
				
					if (!chainIsValid)
						return false;
				}
			}
		}
		return true;
	}

    public void TimerLoop()
    {
        TimerManager timerManager = TimerManager.Instance();

        if(timerManager != null)
        {
            timerManager.OnTick();
        }
    }

	public void Update()
    {
        // Update runs on Unity's main thread, so queued messages are handled there once per frame.
        MessageHandler.Instance().ProcessQueue();
    }

    public void OnEnable()
    {
        // The IsInvoking check stops a re-enable from scheduling a second timer loop; OnDisable
        // cancels all invokes on this component.
        if(!IsInvoking("TimerLoop"))
        {
            // Ticks immediately, then every 0.5 seconds.
            InvokeRepeating("TimerLoop", 0, 0.5f);
        }
    }

    public void OnDisable()
    {
        CancelInvoke();
    }

	public void OnApplicationQuit()
	{
		ActivityManager activityManager = ActivityManager.GetActivityManager();

		if(activityManager != null)
		{
			activityManager.ClearActivity();
		}
	}

	public void OnApplicationFocus(bool hasFocus)
	{
		if(hasFocus)
		{
			GameManager manager = (GameManager) GameClient.GetManager();

			if(manager != null) 
			{
				NetworkHandler networkHandler = manager.GetNetworkHandler();

				if(networkHandler != null && networkHandler.jsonResponseHandler != null)
				{
					networkHandler.jsonResponseHandler.TriggerTimeSync();
				}
			}
		}
	}
	
	public void OnApplicationPause (bool pauseStatus)
	{		
		// Runs for both pause and resume and decides whether the packet handler pauses along with
		// the app.
		HandlePauseExceptions(pauseStatus);
		
		if(!pauseStatus)
		{
			IGameSession session = GameManager.GetGameSessionHelper();
			
			if(session != null)
			{
				NetworkHandler networkHandler = GameManager.GetNetworkHandlerHelper();
				networkHandler.commandHandler.EnablePoll();
				
				// A resync is forced only when all of these hold: the app was away 120 seconds or
				// more, a scene is in Game state, the purchasing manager exists with no purchase
				// running, and no video is showing. For example, a 90-second absence or a return
				// from a purchase takes the else branch instead.
				if((DateTime.Now - lastPauseTime).TotalSeconds >= pauseTimeOutSeconds && GameManager.GetSceneManagerHelper().GetScene() != null &&
				GameManager.GetSceneManagerHelper().GetScene().GetState() == BelsaNex.ClientUnity.Scene.SceneState.Game &&
				PurchasingManager.instance != null && !PurchasingManager.instance.IsAnyPurchaseInProgress() && !SupersonicManager.IsVideoShowing())
				{
					networkHandler.ThrowDesync (Error.HTTP_GONE, true);
				}
				else
				{
					// Timers catch up immediately instead of waiting up to half a second for the
					// next TimerLoop tick.
					TimerManager timerManager = TimerManager.Instance();
				
					if(timerManager != null)
					{
						timerManager.OnTick();
					}					
					
					if(session.GetPlayer() != null)
					{
						if(networkHandler.tcpHandler.IsConnected())
						{
							//Reconnect
							if(networkHandler.commandHandler.NeedsToReconnect())
							{
								// When the command handler wants a fresh connection, the current
								// one is closed with reason RECONNECT; otherwise a live connection
								// is told that the client has resumed.
								networkHandler.tcpHandler.Connection.Disconnect(TcpDisconnectReason.RECONNECT);									
							}
							else if(networkHandler.GetConnectionStateHandler().GetConnectionState() == TcpConnectionState.CONNECTED)
							{
								networkHandler.tcpHandler.PacketWriter.Add(new TcpPacket("unpause"));
							}					
						}
						else
						{
							// A signed-in player without a TCP connection is forced into a resync.
							networkHandler.ThrowDesync (Error.HTTP_GONE, true);
						}
					}					
				}
			}					
		}
		else 
		{
			// Recorded so the next resume can measure how long the app was away.
			lastPauseTime = DateTime.Now;
			NetworkHandler networkHandler = GameManager.GetNetworkHandlerHelper();
			// Polling stops while the app is paused and is enabled again on resume.
			networkHandler.commandHandler.DisablePoll();
		
			if(networkHandler.tcpHandler.IsConnected() && networkHandler.GetConnectionStateHandler().GetConnectionState() == TcpConnectionState.CONNECTED)
			{
				networkHandler.tcpHandler.PacketWriter.Add(new TcpPacket("pause"));
			}
		}
	}

    private void HandlePauseExceptions(bool pauseStatus)
    {
        IGameSession session = GameManager.GetGameSessionHelper();

        if(session != null)
        {
            NetworkHandler networkHandler = GameManager.GetNetworkHandlerHelper();
            
            //Do not pause network packet handler when making IAP transaction or watching a video
            if(PurchasingManager.instance != null && PurchasingManager.instance.IsAnyPurchaseInProgress()
            || SupersonicManager.IsVideoShowing())
            {
                networkHandler.tcpHandler.PacketHandler.SetPaused(false);
            }
            else
            {
                // Otherwise the handler follows the app: paused when the app pauses and running
                // again when it resumes.
                networkHandler.tcpHandler.PacketHandler.SetPaused(pauseStatus);     
            }
        }
    }
		
	public void OnDestroy()
	{
		if (disposed) 
		{
			return;
		}
		
		NetworkHandler networkHandler = GameManager.GetNetworkHandlerHelper();
		
		if(networkHandler.tcpHandler.IsConnected())
		{
			// The quit packet is queued before the network handler is disposed below.
			networkHandler.tcpHandler.PacketWriter.Add(new TcpPacket("quit"));
		}
		
		if(networkStateHandler != null)
		{
			networkStateHandler.Dispose();
		}
		
		networkHandler.Dispose();
		
		GameManager.Instance.QuitGame();
        LogUtils.Log("Completed Teardown");
	}
}
