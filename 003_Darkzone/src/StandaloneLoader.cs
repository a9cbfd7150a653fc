/*
 * Boots the game outside Unity. Init installs an HTTP handler and a standalone game-information
 * provider for the dev environment. Start must follow Init, because it reads the persistent data
 * path to build the language loader. It then starts the game, loads the session and polls the
 * message queue on a timer. Dispose stops that timer.
 */
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Net.Http;
using System;
using DG.Tweening;
using BelsaNex.ClientUnity.Localization.Loader;
using BelsaNex.ClientUnity.Localization;
using System.Threading;
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Threading.Messaging;

public class StandaloneLoader {
	private System.Threading.Timer timer;

	public StandaloneLoader()
	{
		
	}

	public void Init() {
			GameManager.IsUnity = false;
			HttpHandler httpHandler = new HttpHandler(1);
			GameManager.GetNetworkHandlerHelper().SetHttpHandler(httpHandler);
			GameInformationStandAlone gameInfo = new GameInformationStandAlone(MeltaTroServerEnvironment.Dev());
		
			GameManager.Instance.SetGameInformationProvider(gameInfo);
	}

	public void Start()
	{	

		LanguageContext.Instance.LanguageLoader = new DefaultLanguageLoader(GameInformation.GetPersistentDataPath(), null);
		GameManager.Instance.StartGame();
		GameManager.GetGameSessionHelper().LoadGame();

		// Fires first after 50 ms and then every 50 ms on a thread-pool thread, so queued messages
		// are processed off the thread that called Start.
		timer = new System.Threading.Timer(this.OnTimer, null, 50, 50);
	}

	private void OnTimer(object state)
	{
		MessageHandler.Instance().ProcessQueue();
	}

	#region IDisposable Support
		private bool disposed = false;

		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
				}
				
				// The timer is null if Start was never called.
				if (timer != null)
				{
					timer.Dispose();
				}

				disposed = true;
			}
		}

		~StandaloneLoader()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
}
