/*
 * Loads the player's game data as a loading step. Execute queues a player load command and either
 * waits for molds another loader is parsing or loads schema and molds on a thread pool thread. The
 * player is parsed only once both the command's player data and the molds are present, whichever
 * arrives last calling LoadPlayer; language files are then requested on the main thread, and the
 * step completes with the player once both server and client files succeed.
 */
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Data.Parser;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Loader;
using LibJsonSchema;
using LitJson;
using System;
using System.Collections;
using System.Threading;

namespace BelsaNex.ClientUnity.Loading.Process
{
	public class LoadGameProcess : AbstractLoadingProcess
	{
		/// <summary>
		/// Set once molds are parsed, here or through the state's mold event; RequestReceived only
		/// builds the player when it is true.
		/// </summary>
		private bool moldsLoaded;
		private bool moldsLoading;
		/// <summary>
		/// Guards LoadPlayer so the player is parsed once even if both triggers fire.
		/// </summary>
		private bool loadingPlayer;
        private bool clientLanguageLoaded;
        private bool serverLanguageLoaded;

		/// <summary>
		/// Player JSON from the load command, narrowed to the result path; null until the response
		/// arrives, which keeps LoadPlayer waiting.
		/// </summary>
		private JsonData playerData;

		/// <summary>
		/// Null after Abort or Complete; late callbacks check it to see that the step has ended.
		/// </summary>
		private LoadingStateData state;

		/// <summary>
		/// Retry calls Execute, which resets the loaded and loading-player flags on each of up to
		/// five reruns.
		/// </summary>
		private int maxRetries = 5;

		public LoadGameProcess()
		{
		}

		public override void Execute(LoadingStateData state)
		{
			this.state = state;
			moldsLoaded = false;
			loadingPlayer = false;
            clientLanguageLoaded = false;
            serverLanguageLoaded = false;

			IGameManager game = state.loadingManager.GetGameManager();

			NetCommandHandler commandHandler =
				game.GetNetworkHandler().commandHandler;

			if (commandHandler == null)
			{
				game.GetLogger().MessageLogError("Command handler not found");
				Abort();
				return;
			}

			NetCommand command = new NetCommand(CommandInterface.Player + "load");

			commandHandler.QueueCommand(command);
			command.ResponseReceived += RequestReceived;

			// When molds are already being parsed elsewhere in loading, this step waits on that
			// event instead of parsing again.
			if (state.IsLoadingMolds())
			{
				moldsLoading = true;

				// Subscribe to molds load delegate
				state.OnMoldsLoaded += OnMoldsLoaded;
			}
			else
			{
				// Avoid invoking queue multiple times
				if (!moldsLoading)
				{
					// Schema and molds are parsed off the main thread; if the pool refuses the
					// work item, the same load runs inline on this thread.
					if (!ThreadPool.QueueUserWorkItem(LoadGameData))
					{
						game.GetLogger().MessageLogError(
							"Failed to queue to thread pool!");

						LoadGameData(null);
						return;
					}
				}
				else
				{
					LogUtils.LogWarning("Molds are already loading...");
				}
			}
		}

		private void OnMoldsLoaded(object source, EventArgs e)
		{
			// The event can arrive after this step was aborted or completed; then there is nothing
			// to attach the player to.
			if (state == null)
			{
				LogUtils.LogError("Process aborted");
				return;
			}

			state.OnMoldsLoaded -= OnMoldsLoaded;
			moldsLoading = false;
			moldsLoaded = true;

			// Does nothing yet if the load command has not answered; RequestReceived calls it
			// then.
			LoadPlayer();
		}

		// Multi-threaded
		private void LoadGameData(object state)
		{
			try
			{
				// Runs schema, molds and player in order; LoadPlayer returns at once when the
				// command response has not arrived yet.
				moldsLoading = true;
				LoadSchema();
				// A false result means LoadMolds already aborted, which also cleared playerData,
				// so the LoadPlayer call below returns at once.
				moldsLoaded = LoadMolds();
				LoadPlayer();
			}
			catch (Exception e)
			{
				this.state.loadingManager.GetGameManager()
					.GetLogger().MessageLogException(e);

				moldsLoading = false;

				// Notify main thread of the abort
				MessageQueue.Invoke(AbortThreaded);
			}
			finally
			{
				moldsLoading = false;
			}
		}

		private void AbortThreaded(object sender, EventArgs e)
		{
			// Main thread
			Abort();
		}

		private void LoadPlayer()
		{
			// Called from both the mold path and the response path; whichever comes second
			// proceeds, and the flag blocks a repeat.
			if (playerData == null || loadingPlayer)
			{
				return;
			}

			// Prevent multiple invocations of the player parsing/creation 
			loadingPlayer = true;

			IGameManager gameManager = state.loadingManager.GetGameManager();
			IPlayer player =
				gameManager.GetMoldManager().ParsePlayer(playerData);

			if (player == null)
			{
				gameManager.GetLogger().MessageLogError(
					"Player failed to cast, error in Player constructor");

				Abort();
				return;
			}

			state.SetPlayer(player);

			// Needs to run on main thread
			MessageQueue.Invoke(LoadPlayerLanguage, player);
		}

		// Main thread
		private void LoadPlayerLanguage(object sender, EventArgs e)
		{
			IPlayer player = (IPlayer)sender;

			LoadUserLanguage(player);
		}

		// Main thread
		private void RequestReceived(object sender, EventArgs e)
		{
			if (state == null)
			{
				FrameworkLogger.Warning("Load Game Process was cancelled, state null.");
				return;
			}

			IGameManager game = state.loadingManager.GetGameManager();
			NetCommandRequest request = sender as NetCommandRequest;
			if (request == null)
			{
				game.GetLogger().MessageLogError("Invalid request received");
				Abort();
				return;
			}

			// Retain player data
			// We need to create the player after we have mold data handy
			playerData = request.JsonData;

			if (request.Error != Error.Success
				|| !((IDictionary)playerData).Contains("data"))
			{
				game.GetLogger().MessageLogError("Invalid game data received");
				Abort();
				return;
			}

			playerData = JsonPath.ResultPath.Get(playerData);
			if (playerData == null)
			{
				game.GetLogger().MessageLogError("Invalid player data received");
				Abort();

				return;
			}

			// Without molds yet, the data is kept and the mold path builds the player later.
			if (moldsLoaded)
			{
				try
				{
					LoadPlayer();
				}
				catch (Exception ex) // Can throw KeyNotFoundException
				{
					game.GetLogger().MessageLogException(ex);
					Abort();
				}
			}
		}

		// Background thread
		private bool LoadMolds()
		{
			IGameManager gameManager = state.loadingManager.GetGameManager();
			IMoldManager moldManager = gameManager.GetMoldManager();

			// Version 0 is used when there is no config file; molds are reparsed whenever the
			// loaded version differs from the config's.
			int moldVersion = 0;
			if (gameManager.ConfigFile != null)
			{
				moldVersion = gameManager.ConfigFile.GetMoldVersionNumber();
			}

			if (!moldManager.HasMoldsLoaded()
				|| moldManager.GetMoldVersion() != moldVersion)
			{
				// The fallback_mold_reader server setting swaps in the experimental mold reader
				// before parsing.
				if (UseFallbackReader(state.GetConfig()))
				{
					moldManager.SetMoldReader(new MoldReaderExperimental());
				}

				if (!moldManager.ParseMolds(
					gameManager.GetGameInformationProvider()))
				{
					gameManager.GetLogger().MessageLogError("Unable to parse molds!");
					Abort();
					return false;
				}

				moldManager.SetMoldVersion(moldVersion);
			}
			else
			{
				gameManager.GetLogger().MessageLog("Molds are up to date");
			}

			return true;
		}

		// Background thread
		private void LoadSchema()
		{
			IGameManager gameManager = state.loadingManager.GetGameManager();
			IMoldManager moldManager = gameManager.GetMoldManager();

			string schemaPath =
				gameManager.GetGameInformationProvider().GetDataStorePath(
					"schema.json");

			int schemaVersion = 0;
			if (gameManager.ConfigFile != null)
			{
				schemaVersion = gameManager.ConfigFile.GetSchemaVersionNumber();
			}

			// Same rule as molds: schema.json is reparsed when no schema is loaded or its version
			// differs from the config's.
			if (moldManager.GetSchema() == null
				|| moldManager.GetSchemaVersion() != schemaVersion)
			{

				moldManager.SetSchema(
					SchemaParser.ParseSchema(schemaPath), schemaVersion);
			}
		}

        // Main thread
		private void LoadUserLanguage(IPlayer player)
		{
			Localization.LanguageContext languageContext =
				Localization.LanguageContext.Instance;

			int languageVersion = 0;
			if (state.loadingManager.GetGameManager().ConfigFile != null)
			{
				languageVersion =
					state.loadingManager.GetGameManager().ConfigFile.GetLanguageVersionNumber();
			}

			LanguageVersionInfo versionInfo =
				new LanguageVersionInfo(
					player.GetUserLanguage(), languageVersion);

			languageContext.OnLanguageRequestSuccess += OnLanguageRequestSuccess;
			languageContext.OnLanguageRequestFailure += OnLanguageRequestFailure;

			// A false return means the request could not be started; the step aborts without
			// trying the client file.
			if (!languageContext.LoadLanguageFileAsync(
				new LanguageLoadRequest(LanguageFileType.Server, versionInfo,
				true)))
			{
				Abort();
				return;
			}

            if (!languageContext.LoadLanguageFileAsync(
                new LanguageLoadRequest(LanguageFileType.Client, versionInfo,
                true)))
			{
				Abort();
				return;
			}
		}

		private void CleanupReferences()
		{
			state = null;
			playerData = null;
		}

		public override void Abort()
		{
			if (state != null)
			{
				state.OnMoldsLoaded -= OnMoldsLoaded;
				// Clears moldsLoading only when the wait was on another loader's molds; the
				// background load clears it in its own finally.
				if (state.IsLoadingMolds())
				{
					moldsLoading = false;
				}
			}
			CleanupReferences();

			Localization.LanguageContext languageContext =
				Localization.LanguageContext.Instance;

			if (languageContext != null)
			{
				languageContext.OnLanguageRequestSuccess -= OnLanguageRequestSuccess;
				languageContext.OnLanguageRequestFailure -= OnLanguageRequestFailure;
				languageContext.ClearLoadRequests();
			}

			base.Abort();
		}

		protected override void Complete(object result)
		{
			CleanupReferences();

			Localization.LanguageContext languageContext =
				Localization.LanguageContext.Instance;

			if (languageContext != null)
			{
				languageContext.OnLanguageRequestSuccess -= OnLanguageRequestSuccess;
				languageContext.OnLanguageRequestFailure -= OnLanguageRequestFailure;
				languageContext.ClearLoadRequests();
			}

			base.Complete(result);
		}

		private void OnLanguageRequestSuccess(object sender, EventArgs e)
		{
            Localization.LanguageContext languageContext =
                Localization.LanguageContext.Instance;

            LanguageLoadRequest request = (LanguageLoadRequest)sender;

            if (request.GetFileType() == LanguageFileType.Client)
            {
                clientLanguageLoaded = true;
            }
            else if (request.GetFileType() == LanguageFileType.Server)
            {
                serverLanguageLoaded = true;
            }

            if (clientLanguageLoaded && serverLanguageLoaded)
			{
				// The loaded player is the step's result; state is read here before Complete
				// clears it.
				Complete(state.GetPlayer());
			}
		}

		private void OnLanguageRequestFailure(object sender, EventArgs e)
		{
			Abort();
		}

		public override LoadingState GetState()
		{
			return LoadingState.LoadGameData;
		}

		public override int GetMaxRetries()
		{
			return maxRetries;
		}

		public static bool UseFallbackReader(ServerConfig config)
		{
			if (config == null)
			{
				return false;
			}

			return config.GetBoolean(ServerConfig.ClientSection,
				"fallback_mold_reader", false);
		}

		public static bool PreemptMoldLoad(ServerConfig config)
		{
			return false;
		}
	}
}
