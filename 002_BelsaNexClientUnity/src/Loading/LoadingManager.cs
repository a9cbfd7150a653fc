/*
 * Drives the client's startup as a fixed chain of loading processes, from the version check
 * through connecting, game data and asset unpacking. Start builds the first process, and each
 * process reports back through its LoadingComplete or LoadingAborted event. Completion moves on to
 * the stage given by GetNextState; a non-critical abort rebuilds the same stage up to that
 * process's retry limit, and anything past that ends in a network desync. Every process runs with
 * one shared LoadingStateData, which collects server answers such as version, config and player,
 * and can load the schema and molds on a thread-pool worker. A disconnect at or after the Connect
 * stage also forces a desync.
 */
using System;
using System.Linq;
using System.Threading;
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Loading.Process;
using BelsaNex.ClientUnity.Loading.Response;
using LibJsonSchema;
using UnityEngine;

namespace BelsaNex.ClientUnity.Loading
{
    /// <summary>
    /// Holds at most one current process, and its handlers are detached and the process aborted
    /// before another takes its place or on Reset.
    /// </summary>
    public class LoadingManager
    {
        /// <summary>
        /// Stage that Start and Reset go back to; it is set to Version in the constructor and never
        /// changed.
        /// </summary>
        private readonly LoadingState initialState;
        private LoadingState loadingState;
        private ILoadingProcess currentProcess;

        /// <summary>
        /// Shared result holder passed to every process; Reset replaces it with a new instance, so
        /// data from an earlier run is not carried into a restart.
        /// </summary>
        private LoadingStateData state;

        //Number of consecutive times the current process failed. Once the retry limit is reached, the loading fails.
        private int numRetries;

        //If the loading manager has been reset previously, and currently is running disposed loading processes
        private bool disposed;

        public event EventHandler LoadingStateChanged;
        public event EventHandler LoadingCompleted;
        private IGameManager gameManager;

        private LoadingState LoadingState
        {
            get => loadingState;
        }

        /// <summary>
        /// Subscribes to connection state changes right away, so disconnects are watched from
        /// construction until Complete or Dispose removes the handler.
        /// </summary>
        public LoadingManager(IGameManager gameManager)
        {
            this.gameManager = gameManager;
            this.currentProcess = null;
            this.initialState = LoadingState.Version;
            gameManager.GetNetworkHandler().GetConnectionStateHandler().StateChangeEvent += OnConnectionChange;
        }

        public IGameManager GetGameManager()
        {
            return gameManager;
        }

        /// <summary>
        /// Setting disposed first makes any connection event that still arrives be ignored; Reset
        /// then aborts whatever process is running.
        /// </summary>
        public void Dispose()
        {
            disposed = true;
            gameManager.GetNetworkHandler().GetConnectionStateHandler().StateChangeEvent -= OnConnectionChange;
            Reset();
        }

        /// <summary>
        /// Clears the retry count and any running process before starting at initialState, so
        /// calling it mid-load, as Reload does, restarts from the Version stage.
        /// </summary>
        public void Start()
        {
            numRetries = 0;
            Reset();
            SetProcess(CreateProcess(initialState));
            ExecuteProcess();
        }

        private void LoadingAborted(bool critical)
        {
            // A critical abort leaves the current process, stage and retry count as they are and
            // only raises the desync.
            if (critical)
            {
                //Critical locations where there is no point retrying, just go back to connect process and re-setup.
                gameManager.GetNetworkHandler().ThrowDesync(Error.Domain_Loading, false);
                return;
            }

            // Retries are counted per stage: with a limit of 3, the first three aborts rebuild the
            // stage (numRetries becomes 1, 2, 3), and the fourth finds 3 < 3 false and goes to
            // Failed.
            if (currentProcess != null && numRetries < currentProcess.GetMaxRetries())
            {
                numRetries++;
                AttemptRetry();
                
                return;
            }

            Failed();
        }

        private void AttemptRetry()
        {
            // LoadingState still names the failed stage, so a new instance of the same process
            // replaces the aborted one.
            SetProcess(CreateProcess(LoadingState));
            ExecuteProcess();
        }

        private void LoadingComplete(object result)
        {
            //The current process succeeded, reset numRetries
            numRetries = 0;

            // After UnpackAssets, GetNextState yields Complete, which has no case in
            // CreateProcess; the null result ends the chain through Complete.
            var nextProcess = CreateProcess(GetNextState(loadingState));

            if (nextProcess == null)
            {
                Complete();
                return;
            }

            SetProcess(nextProcess);
            ExecuteProcess();
        }

        /// <summary>
        /// Builds a new instance on every call, so a retry never reuses an aborted process; any
        /// state without a case, such as Complete, gives null.
        /// </summary>
        private ILoadingProcess CreateProcess(LoadingState state)
        {
            switch (state)
            {
                case LoadingState.Version:
                    return new RetrieveVersionProcess();

                case LoadingState.GetLegalConsent:
                    return new GetLegalConsentProcess();

                case LoadingState.Config:
                    return new RetrieveConfigProcess();

                case LoadingState.Update:
                    return new UpdateProcess();

                case LoadingState.SDKInit:
                    return new SDKInitProcess();

                case LoadingState.Connect:
                    return new ConnectProcess();

                case LoadingState.LoadGameData:
                    return new LoadGameProcess();

                case LoadingState.ValidatePlatform:
                    return new ValidatePlatformProcess();

                case LoadingState.GetAssetDownloadConsent:
                    return new GetAssetDownloadConsentProcess();

                case LoadingState.WaitForAssets:
                    return new WaitForAssetsProcess();
              
                case LoadingState.UnpackAssets:
                   return new UnpackAssetsProcess();
              
            }

            return null;
        }

        /**
         * Gets the state right after the provided state
        */
        private LoadingState GetNextState(LoadingState loadingState)
        {
            // Any state not listed, including UnpackAssets and Complete, maps to Complete.
            switch (loadingState)
            {
                case LoadingState.Version:
                    return LoadingState.GetLegalConsent;

                case LoadingState.GetLegalConsent:
                    return LoadingState.Config;

                case LoadingState.Config:
                    return LoadingState.Update;

                case LoadingState.Update:
                    return LoadingState.SDKInit;

                case LoadingState.SDKInit:
                    return LoadingState.Connect;

                case LoadingState.Connect:
                    return LoadingState.LoadGameData;

                case LoadingState.LoadGameData:
                    return LoadingState.ValidatePlatform;

                case LoadingState.ValidatePlatform:
                    return LoadingState.GetAssetDownloadConsent;
                    
                case LoadingState.GetAssetDownloadConsent:
                    return LoadingState.WaitForAssets;
                    
                case LoadingState.WaitForAssets:
                    return LoadingState.UnpackAssets;
            }

            return LoadingState.Complete;
        }

        //If the entire loading process fails and could not retry; reconnect to the server.
        private void Failed()
        {
            // Reset runs before the desync, so the aborted process can no longer report back and
            // the manager is left at initialState.
            LogUtils.LogError("Loading failed on stage: " + loadingState);
            Reset();

            gameManager.GetLogger().MessageLogWarning("Unable to load the game, retrying.");
            gameManager.GetNetworkHandler().ThrowDesync(Error.Domain_Loading, false);
        }

        /// <summary>
        /// Detaches the connection handler first, so a later disconnect no longer rewinds the stage
        /// to Connect. Both events carry the Complete state and this run's data object. Reset then
        /// sets loadingState back to initialState and creates new data, so GetCurrentState reports
        /// Version afterwards.
        /// </summary>
        private void Complete()
        {
            loadingState = LoadingState.Complete;
            gameManager.GetNetworkHandler().GetConnectionStateHandler().StateChangeEvent -= OnConnectionChange;
            MessageQueue.Invoke(LoadingCompleted, this, new LoadingStateEvent(loadingState, state));
            MessageQueue.Invoke(LoadingStateChanged, this, new LoadingStateEvent(loadingState, state));
            Reset();
        }

        //If the socket is disconnected while in the loading process reconnect the client but restart entire loading process
        private void OnConnectionChange(object sender, EventArgs e)
        {
            // The sender is cast to TcpConnectionState, so the connection handler must pass the
            // new state value as sender. The check uses the enum's order: any stage whose value is
            // at least Connect's counts. Only loadingState is moved back to Connect; the current
            // process is not aborted here.
            if (disposed)
            {
                return;
            }

            if ((TcpConnectionState) sender == TcpConnectionState.Disconnected && loadingState >= LoadingState.Connect)
            {
                loadingState = LoadingState.Connect;
                gameManager.GetNetworkHandler().ThrowDesync(Error.Domain_Loading, false);
                MessageQueue.Invoke(
                    LoadingStateChanged, this, new LoadingStateEvent(LoadingState.Connect, state));
            }
        }

        public void Reload()
        {
            Start();
        }

        public void Reset()
        {
            // Handlers are removed before Abort, so anything the process raises while aborting no
            // longer reaches this manager.
            loadingState = initialState;

            if (currentProcess != null)
            {
                currentProcess.LoadingAborted -= LoadingAborted;
                currentProcess.LoadingComplete -= LoadingComplete;
                currentProcess.Abort();
                currentProcess = null;
            }

            state = new LoadingStateData(this);
        }

        /**
         * Executes the current process
         */
        private void ExecuteProcess()
        {
            // Handlers are attached before Execute, so a process that finishes or aborts inside
            // Execute itself still reaches LoadingComplete or LoadingAborted.
            if (currentProcess == null)
            {
                throw new NullReferenceException();
            }

            currentProcess.LoadingAborted += LoadingAborted;
            currentProcess.LoadingComplete += LoadingComplete;
            currentProcess.Execute(state);
        }

        private void SetProcess(ILoadingProcess process)
        {
            if (process == null)
            {
                throw new ArgumentNullException();
            }

            if (currentProcess != null)
            {
                currentProcess.LoadingAborted -= LoadingAborted;
                currentProcess.LoadingComplete -= LoadingComplete;
                currentProcess.Abort();
            }

            // The stage comes from the process's own GetState rather than from the state it was
            // created for. LoadingStateChanged is raised on every switch, including retries of the
            // same stage.
            loadingState = process.GetState();
            gameManager.GetLogger().MessageLog("Set Process [loadingState=" + loadingState + "]");

            currentProcess = process;

            MessageQueue.Invoke(LoadingStateChanged, this, new LoadingStateEvent(loadingState, state));
        }

        public LoadingState GetCurrentState()
        {
            return loadingState;
        }

        public LoadingStateData GetLoadingStateData()
        {
            return state;
        }

        public ILoadingProcess GetCurrentProcess()
        {
            return currentProcess;
        }
    }


    /// <summary>
    /// Filled in by the loading processes as they run; each getter returns null until its setter
    /// has been called.
    /// </summary>
    public class LoadingStateData
    {
        private HttpVersionResponse versionResponse;

        //The player instance provided by the server
        private IPlayer player;

        //The server configuration provided by the server
        private BelsaNex.ClientUnity.Config.Server.ServerConfig config;

        private IPlatformUserData platformUserData;
        public readonly LoadingManager loadingManager;

        public event EventHandler OnMoldsLoaded;

        /// <summary>
        /// True from the moment a mold load is queued until LoadMolds(object) finishes, whether
        /// parsing worked or not.
        /// </summary>
        private bool loadingMolds;

        public bool IsLoadingMolds()
        {
            return loadingMolds;
        }

        public LoadingStateData(LoadingManager loadingManager)
        {
            this.loadingManager = loadingManager;
        }

        public BelsaNex.ClientUnity.Config.Server.ServerConfig GetConfig()
        {
            return config;
        }

        public void SetConfig(BelsaNex.ClientUnity.Config.Server.ServerConfig config)
        {
            this.config = config;
        }

        public HttpVersionResponse GetVersionResponse()
        {
            return versionResponse;
        }

        public void SetVersionResponse(HttpVersionResponse versionResponse)
        {
            this.versionResponse = versionResponse;
        }

        public IPlayer GetPlayer()
        {
            return player;
        }

        public void SetPlayer(IPlayer player)
        {
            this.player = player;
        }

        public IPlatformUserData GetPlatformUserData()
        {
            return platformUserData;
        }

        public void SetPlatformUserData(IPlatformUserData userData)
        {
            this.platformUserData = userData;
        }

        /// <summary>
        /// Does nothing unless LoadGameProcess.PreemptMoldLoad accepts the current config, and it
        /// refuses a second load while one is running. The work goes to a thread-pool worker; if
        /// queueing fails it runs on the calling thread, which then blocks until the molds are
        /// loaded.
        /// </summary>
        public void PreemptMoldLoading()
        {
            if (!LoadGameProcess.PreemptMoldLoad(config))
            {
                return;
            }

            if (loadingMolds)
            {
                LogUtils.LogWarning("Already loading molds");
                return;
            }

            loadingMolds = true;

            if (!ThreadPool.QueueUserWorkItem(LoadMolds))
            {
                loadingManager.GetGameManager().GetLogger().MessageLogError("Failed to queue to thread pool!");
                LoadMolds(null);
            }
        }

        private void LoadMolds(object state)
        {
            //Parse the schema, or load it from the last provided schema
            LoadSchema();

            //Can be called async when pre-loading molds, any GameObjects you create et must be created on the main thread!
            LoadMolds();

            // The flag is cleared even after a mold parse failure, so a later PreemptMoldLoading
            // call can try again.
            loadingMolds = false;
            MessageQueue.Invoke(OnMoldsLoaded);
        }

        private void LoadMolds()
        {
            IGameManager gameManager = loadingManager.GetGameManager();
            IMoldManager manager = gameManager.GetMoldManager();
            // A missing config file counts as mold version 0. Molds are reparsed only when none
            // are loaded or the stored version differs, and on a parse failure the new version is
            // not recorded.
            int moldVersion = gameManager.ConfigFile != null ? gameManager.ConfigFile.GetMoldVersionNumber() : 0;

            if (!manager.HasMoldsLoaded() || manager.GetMoldVersion() != moldVersion)
            {
                if (!manager.ParseMolds(gameManager.GetGameInformationProvider()))
                {
                    gameManager.GetLogger().MessageLogError("Unable to parse molds!");
                    return;
                }

                manager.SetMoldVersion(moldVersion);
            }
            else
            {
                gameManager.GetLogger().MessageLog("Molds are up to date");
            }
        }

        private void LoadSchema()
        {
            //Read the data from file, they schema should always be parsed from file.
            //1: If there is an update due to a new schema version to be loaded, the file is outdated
            //2: If there is no update, then the client doesn't need to parse the schema due to the automatic check

            IGameManager gameManager = loadingManager.GetGameManager();
            IMoldManager manager = gameManager.GetMoldManager();

            string schemaFile = gameManager.GetGameInformationProvider().GetDataStorePath("schema.json");
            int schemaVersion = gameManager.ConfigFile != null ? gameManager.ConfigFile.GetSchemaVersionNumber() : 0;

            // Example: a schema held at version 4 with a config file giving 5 is reparsed from
            // schema.json and stored as version 5. With no config file, the expected version is 0.
            if (manager.GetSchema() == null || manager.GetSchemaVersion() != schemaVersion)
            {
                manager.SetSchema(SchemaParser.ParseSchema(schemaFile), schemaVersion);
            }
        }
    }
}
