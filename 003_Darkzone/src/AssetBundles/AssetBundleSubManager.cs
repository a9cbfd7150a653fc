using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace AssetBundles
{
    /// <summary>
    /// Used to manage a set of asset bundles within a given folder. 
    /// In conjunction with AssetBundleLoadAssetOperation, this is meant to be used within code to handle
    /// asset bundel management, and can be easily swapped out with other loading methodologies.
    /// This class must be exist inside a scene prior to any asset loading operations being called. Inspector settings
    /// will configure the results outcome of this class.
    /// </summary>
    public class AssetBundleSubManager : MonoBehaviour
    {
        /// <summary>
        /// Base url for the assetbundles. Last character must be "/".
        /// </summary>
        public string baseDownloadingURL;
        /// <summary>
        /// The central manifest for the assetbundles. Established during the Initialize function.
        /// </summary>
        AssetBundleManifest assetBundleManifest;

        // stores in-progress operations
        List<AssetBundleLoadOperation> inProgressOperations = new List<AssetBundleLoadOperation>();
        // stores downloads
        List<DownloadingRequest> downloadingRequests = new List<DownloadingRequest>();
        // stores assetbunlde and load state
        Dictionary<string, LoadedAssetBundle> loadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();
        // stores manifest load operation
        AssetBundleLoadManifestOperation manifestLoadOperation;
        // stores asset dependencies
        Dictionary<string, string[]> dependencies = new Dictionary<string, string[]>();
        // stores extra references requested while a bundle is still downloading
        Dictionary<string, int> pendingReferences = new Dictionary<string, int>();
        // stores errors of finished downloads that failed
        Dictionary<string, string> downloadErrors = new Dictionary<string, string>();

        protected enum BundleLoadState
        {
            Processed,
            Loading,
            Ignored,
            Error
        }
        /// <summary>
        /// Gets the asset bundle manifest object.
        /// </summary>
        public AssetBundleManifest AssetBundleManifestObject
        {
            get { return assetBundleManifest; }
            set { assetBundleManifest = value; }
        }

        Coroutine updateRoutine;

        /// <summary>
        /// Default tick rate for AssetBundleManager. This can be overidden
        /// in the inspector as a public value for debugging.
        /// </summary>
        public float tickRate = 0.25f;

        #region StaticManagerInterface
        /// <summary>
        /// Initializes using manifestAssetBundle name to search for the asset bundle manifest. At startup, it
        /// will search through its own assetbundle notes for this named reference.
        /// </summary>
        /// <param name="manifestAssetBundleName"></param>
        /// <returns></returns>
        public AssetBundleLoadManifestOperation Initialize(string manifestAssetBundleName)
        {
            // Repeat calls return the first manifest operation, even if it used a different name.
            if (manifestLoadOperation == null)
            {
                return DoInitialize(manifestAssetBundleName);
            }
            else
            {
                return manifestLoadOperation;
            }
        }

        /// <summary>
        /// Fetches the loaded assetbundle object from the internal storage.
        /// </summary>
        /// <param name="assetBundleName"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        public LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
        {
            if (GetDownloadError(assetBundleName, out error))
            {
                return null;
            }

            // This returns null until the bundle and every recorded dependency are in
            // loadedAssetBundles. Operations rely on this to keep waiting.
            LoadedAssetBundle bundle = null;
            loadedAssetBundles.TryGetValue(assetBundleName, out bundle);
            if (bundle == null)
            {
                return null;
            }

            // No dependencies are recorded, only the bundle itself is required.
            string[] dependenciesCache = null;
            if (!this.dependencies.TryGetValue(assetBundleName, out dependenciesCache))
            {
                return bundle;
            }

            // make sure all dependencies are loaded
            foreach (var dependency in dependenciesCache)
            {
                LoadedAssetBundle dependentBundle;
                loadedAssetBundles.TryGetValue(dependency, out dependentBundle);
                if (dependentBundle == null)
                {
                    GetDownloadError(dependency, out error);
                    return null;
                }
            }

            return bundle;
        }

        /// <summary>
        /// Starts the process to load the asset operation async. Priorirt is based off the order of assetbundles loaded.
        /// Starts loading and dependencies and adds the activity to a list for processing.
        /// </summary>
        /// <param name="assetBundleName"></param>
        /// <param name="assetName"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, System.Type type)
        {
            BundleLoadState preProcessingState = LoadAssetBundle(assetBundleName);

            // Processed still creates an operation, because the bundle is either loaded or already
            // downloading.
            if (preProcessingState == BundleLoadState.Ignored || preProcessingState == BundleLoadState.Error) {
                return null;
            }

            AssetBundleLoadAssetOperation operation = new AssetBundleLoadAssetOperationFull(this, assetBundleName,
                assetName, type);
            AddOperation(operation);
            return operation;
        }
        
        /// <summary>
        /// Loads an entire asset bundle asynchronously.
        /// </summary>
        /// <param name="assetBundleName"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public AssetBundleLoadAllAssetsAsyncOperation LoadAllAssetsAsync(string assetBundleName, System.Type type)
        {
            BundleLoadState preProcessingState = LoadAssetBundle(assetBundleName);

            if (preProcessingState == BundleLoadState.Ignored || preProcessingState == BundleLoadState.Error) {
                return null;
            }

            AssetBundleLoadAllAssetsAsyncOperation operation = new AssetBundleLoadAllAssetsAsyncOperation
                (this, assetBundleName, type);
            AddOperation(operation);
            return operation;
        }

        /// <summary>
        /// Unloads an asset bundle and makes its dependencies as ready for GC.
        /// </summary>
        /// <param name="assetBundleName">Name of the asset bundle to unload.</param>
        public void UnloadAssetBundle(string assetBundleName)
        {
            // The bundle's own reference is released before its dependencies.
            UnloadAssetBundleInternal(assetBundleName);
            if (!loadedAssetBundles.ContainsKey(assetBundleName))
            {
                UnloadDependencies(assetBundleName);
            }
        }
        #endregion

        #region Utility
        /// <summary>
        /// Finish up the initialization process for the static manager prior to loading an asset bundle manifest.
        /// </summary>
        /// <param name="manifestAssetBundleName"></param>
        /// <returns></returns>
        AssetBundleLoadManifestOperation DoInitialize(string manifestAssetBundleName)
        {
            return LoadManifest(manifestAssetBundleName);
        }

        /// <summary>
        /// Searches through the incoming download queue for the given bundle name for errors.
        /// </summary>
        /// <param name="assetBundleName"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        bool GetDownloadError(string assetBundleName, out string error)
        {
            for (int i = 0; i < downloadingRequests.Count; i++)
            {
                DownloadingRequest downloadQueue = downloadingRequests[i];
                // Only the first entry with this name is checked. HasDownloadKey keeps names
                // unique in the list.
                if (downloadQueue.assetBundleName.Equals(assetBundleName))
                {
                    if (downloadQueue.error != null)
                    {
                        error = downloadQueue.error;
                        return true;
                    }
                    break;
                }
            }
            if (downloadErrors.TryGetValue(assetBundleName, out error))
            {
                return true;
            }
            error = null;
            return false;
        }

        /// <summary>
        /// Loads the manifest accourding to the given asset bundle name.
        /// </summary>
        /// <param name="manifestAssetBundleName"></param>
        /// <returns></returns>
        AssetBundleLoadManifestOperation LoadManifest(string manifestAssetBundleName)
        {
            // Passing true skips the "manifest not set" check, which would otherwise block loading
            // the manifest itself.
            LoadAssetBundle(manifestAssetBundleName, true);
            AssetBundleLoadManifestOperation operation = new AssetBundleLoadManifestOperation(this,
                manifestAssetBundleName, "AssetBundleManifest", typeof(AssetBundleManifest));
            manifestLoadOperation = operation;
            AddOperation(operation);
            return operation;
        }

        /// <summary>
        /// Add operation to the list of inprogress operations and starts up the update coroutine.
        /// </summary>
        /// <param name="operation"></param>
        protected void AddOperation(AssetBundleLoadOperation operation)
        {
            inProgressOperations.Add(operation);
            EnsureUpdateTick();
        }

        /// <summary>
        /// Updates routine coroutine start if it has not started yet.
        /// </summary>
        void EnsureUpdateTick()
        {
            if (updateRoutine == null)
            {
                updateRoutine = StartCoroutine(DownloadRoutine(tickRate));
            }
        }
        #endregion

        #region Loading
        /// <summary>
        /// Check if the incoming asset bundle is already loaded. Then start the loading of the asset.
        /// </summary>
        /// <param name="assetBundleName"></param>
        /// <param name="isLoadingAssetBundleManifest"></param>
        /// <returns></returns>
        protected BundleLoadState LoadAssetBundle(string assetBundleName, bool isLoadingAssetBundleManifest = false)
        {
            // Every bundle except the manifest needs the manifest, for its hash and its dependency
            // list.
            if (!isLoadingAssetBundleManifest && assetBundleManifest == null)
            {
                LogUtils.LogError("Please initialize AssetBundleManifest by calling AssetBundleManager.Initialize()");
                return BundleLoadState.Error;
            }

            // Check if the assetBundle has already been processed.
            BundleLoadState state = LoadAssetBundleInternal(assetBundleName, isLoadingAssetBundleManifest);

            // Load dependencies.
            if (state == BundleLoadState.Loading && !isLoadingAssetBundleManifest)
            {
                LoadDependencies(assetBundleName);
            }

            return state;
        }

        /// <summary>
        /// Does the checks prior to beginning the loading of the asset bundle. Updates the reference count if the bundle is 
        /// already loaded and starts up an asset download based upon network reachability.
        /// </summary>
        /// <param name="assetBundleName"></param>
        /// <param name="isLoadingAssetBundleManifest"></param>
        /// <returns></returns>
        protected BundleLoadState LoadAssetBundleInternal(string assetBundleName, bool isLoadingAssetBundleManifest)
        {
            LoadedAssetBundle bundle = null;
            loadedAssetBundles.TryGetValue(assetBundleName, out bundle);
            // Each call for an already loaded bundle adds one reference. Every load must be
            // matched by one UnloadAssetBundle call, or the bundle stays in memory.
            if (bundle != null)
            {
                bundle.m_ReferencedCount++;
                return BundleLoadState.Processed;
            }

            // A bundle still downloading also reports Processed, and the extra reference is
            // applied once the download completes.
            if (HasDownloadKey(assetBundleName))
            {
                int pending;
                pendingReferences.TryGetValue(assetBundleName, out pending);
                pendingReferences[assetBundleName] = pending + 1;
                return BundleLoadState.Processed;
            }

            if (string.IsNullOrEmpty(baseDownloadingURL))
            {
                LogUtils.LogError("baseDownloadingURL is not set!");
                return BundleLoadState.Error;
            }

            UnityWebRequest download = null;
            // The name is appended directly, so the base must end with "/". For example,
            // "bundles/" plus "ui" gives "bundles/ui", but "bundles" plus "ui" gives "bundlesui".
            string url = baseDownloadingURL + assetBundleName;

            if (isLoadingAssetBundleManifest)
            {
                // The manifest bundle is requested without a hash, because there is no manifest
                // yet to supply one.
                download = UnityWebRequest.GetAssetBundle(url);
            }
            else
            {
                // Manifest hash selects the cached version; a changed hash for the same URL is
                // treated as a new download. The last argument is a CRC of 0, which disables the
                // CRC check.
                Hash128 hash = assetBundleManifest.GetAssetBundleHash(assetBundleName);
                // A bundle cached at this exact hash loads without checking the network, so it
                // still works offline.
                if (Caching.IsVersionCached(url, hash))
                {
                    download = UnityWebRequest.GetAssetBundle(url, hash, 0);
                }
                else if (CheckNetworkRequirements())
                {
                    download = UnityWebRequest.GetAssetBundle(url, hash, 0);
            }
                else
                {
                    //We are not loading this asset bundle, and can return null to ignore this issue for now and provide a new attempt to load this bundle.
                    return BundleLoadState.Ignored;   
                }
            }

            AddDownload(assetBundleName, download);
            return BundleLoadState.Loading;
        }

        bool HasDownloadKey(string assetBundleName)
        {
            for (int i = 0; i < downloadingRequests.Count; i++)
            {
                DownloadingRequest bundle = downloadingRequests[i];
                if (bundle.assetBundleName.Equals(assetBundleName))
                {
                    return true;
                }
            }
            return false;
        }

        void AddDownload(string assetBundleName, UnityWebRequest download)
        {
            // The request is sent before it is queued, so the first tick already sees it in
            // progress.
            download.SendWebRequest();
            downloadErrors.Remove(assetBundleName);

            DownloadingRequest dlQueue = new DownloadingRequest(assetBundleName, download);
            downloadingRequests.Add(dlQueue);
            EnsureUpdateTick();
        }

        bool CheckNetworkRequirements()
        {
            var internetConnection = Application.internetReachability;

            // Only a local-area connection passes this check.
            if (internetConnection != NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Retrieves a list of dependencies for a given AssetBundle from the manifest.
        /// Adds these dependencies to the dependency Dictionary and will allow for load and unload controls.
        /// </summary>
        /// <param name="assetBundleName">Asset batch name that defines this asset.</param>
        protected void LoadDependencies(string assetBundleName)
        {
            if (assetBundleManifest == null)
            {
                LogUtils.LogError("Please initialize AssetBundleManifest by calling AssetBundleManager.Initialize()");
                return;
            }

            // Get dependecies from the AssetBundleManifest object..
            string[] dependencies = assetBundleManifest.GetAllDependencies(assetBundleName);
            if (dependencies.Length == 0)
            {
                return;
            }

            // An existing entry for this bundle is replaced. Entries are removed only by
            // UnloadDependencies.
            this.dependencies[assetBundleName] = dependencies;
            for (int i = 0; i < dependencies.Length; i++)
            {
                LoadAssetBundleInternal(dependencies[i], false);
            }
        }

        /// <summary>
        /// Unloads dependent assets materials from the dependecy dictionary and removes the dependency.
        /// </summary>
        /// <param name="assetBundleName"></param>
        protected void UnloadDependencies(string assetBundleName)
        {
            string[] dependencies = null;
            if (!this.dependencies.TryGetValue(assetBundleName, out dependencies))
                return;

            // Loop dependencies.
            for (int i = 0; i < dependencies.Length; ++i)
            {
                UnloadAssetBundleInternal(dependencies[i]);
            }
            this.dependencies.Remove(assetBundleName);
        }

        /// <summary>
        /// Simple method to remove a given asset bundle.
        /// </summary>
        /// <param name="assetBundleName"></param>
        protected void UnloadAssetBundleInternal(string assetBundleName)
        {
            string error;
            // This goes through GetLoadedAssetBundle. A bundle with a recorded download error, or
            // with any dependency not yet loaded, is left untouched and keeps its count.
            LoadedAssetBundle bundle = GetLoadedAssetBundle(assetBundleName, out error);
            if (bundle == null)
            {
                return;
            }

            if (--bundle.m_ReferencedCount == 0)
            {
                // Unload(false) frees the bundle but keeps objects already loaded from it alive.
                bundle.m_AssetBundle.Unload(false);
                loadedAssetBundles.Remove(assetBundleName);
                LogUtils.Log(assetBundleName + " has been unloaded successfully");
            }
        }
        #endregion

        #region Updating
        /// <summary>
        /// Routine to iterate over the amount of downloads and operations in transit. Force this class to be the MonoBehaviour the
        /// StartCoroutine can get a handle.
        /// </summary>
        /// <param name="waitTime"></param>
        /// <returns></returns>
        IEnumerator DownloadRoutine(float waitTime)
        {
            // The loop ends only when both lists are empty. Clearing updateRoutine afterwards lets
            // EnsureUpdateTick start a new routine on the next request.
            bool hasDownloadsInProgress = downloadingRequests.Count > 0;

            while (hasDownloadsInProgress || inProgressOperations.Count > 0) // keep calling loop if there are downloads up or operations
            {
                if (hasDownloadsInProgress)
                {
                    UpdateDownloads();
                }

                UpdateOperations();

                // Downloads and operations are polled once per waitTime. A finished download can
                // be noticed up to waitTime later, 0.25 s by default. Changes to tickRate apply
                // only to the next routine.
                yield return new WaitForSeconds(waitTime);

                hasDownloadsInProgress = downloadingRequests.Count > 0;
            }

            updateRoutine = null;
        }

        /// <summary>
        /// Calls assetbundle downloads in progress and calls the AddAssetBundle function for its completion and
        /// flushes any errors if there are any in the download queue.
        /// </summary>
        void UpdateDownloads()
        {
            List<int> removalQueue = null;
            for (int i = 0; i < downloadingRequests.Count; i++)
            {
                DownloadingRequest downloadQueue = downloadingRequests[i];
                UnityWebRequest download = downloadQueue.request;

                // if there is an error with the download
                if (download.error != null)
                {
                    downloadQueue.error = string.Format("Failed downloading bundle {0} from {1}: {2}",
                    downloadQueue.assetBundleName, download.url, download.error);
                    if (removalQueue == null)
                        removalQueue = new List<int>();
                    removalQueue.Add(i);
                    continue;
                }

                // communicate on a bundle download complete
                if (download.isDone)
                {
                    DownloadHandlerAssetBundle handler = (DownloadHandlerAssetBundle)download.downloadHandler;
                    AssetBundle bundle = handler.assetBundle;
                    if (bundle == null)
                    {
                        downloadQueue.error = string.Format("{0} is not a valid asset bundle.", downloadQueue.assetBundleName);

                        // flush error and load pop from incoming queue
                        if (removalQueue == null)
                            removalQueue = new List<int>();
                        removalQueue.Add(i);
                    }
                    else
                    {
                        // Add throws on a duplicate name. HasDownloadKey in
                        // LoadAssetBundleInternal prevents a second download of a name that is
                        // still queued.
                        LoadedAssetBundle loaded = new LoadedAssetBundle(bundle);
                        int pending;
                        if (pendingReferences.TryGetValue(downloadQueue.assetBundleName, out pending))
                            loaded.m_ReferencedCount += pending;
                        loadedAssetBundles.Add(downloadQueue.assetBundleName, loaded);

                        // flush load pop from incoming queue
                        if (removalQueue == null)
                            removalQueue = new List<int>();
                        removalQueue.Add(i);
                    }
                }
            }
            if (removalQueue != null)
            {
                // Indices were collected in ascending order. Removing from the end keeps the
                // earlier indices valid.
                for (int i = removalQueue.Count - 1; i >= 0; i--)
                {
                    int index = removalQueue[i];
                    DownloadingRequest downloadQueue = downloadingRequests[index];
                    UnityWebRequest download = downloadQueue.request;
                    // Once an entry is removed, its error is kept in downloadErrors so
                    // GetDownloadError can still report it.
                    downloadingRequests.RemoveAt(index);
                    download.Dispose();
                    pendingReferences.Remove(downloadQueue.assetBundleName);

                    if (downloadQueue.error != null)
                    {
                        downloadErrors[downloadQueue.assetBundleName] = downloadQueue.error;
                        LogUtils.LogError("Failed to download asset bundle [" + downloadQueue.assetBundleName + "]:" + Environment.NewLine + downloadQueue.error);
                    }
                }
            }
        }

        /// <summary>
        /// Encapsulation of operation updating. Removes operations from the inprogress list if they are complete.
        /// </summary>
        void UpdateOperations()
        {
            int i = 0;
            while (i < inProgressOperations.Count)
            {
                // Update returning false means the operation is finished. i is not advanced after
                // RemoveAt, so the element that shifted into slot i is still visited.
                if (!inProgressOperations[i].Update())
                {
                    inProgressOperations.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }
        #endregion
    }
}
