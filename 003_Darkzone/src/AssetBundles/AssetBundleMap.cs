/*
 * Base component that serves named assets from one dynamic asset bundle through a short-lived
 * cache. On Awake it registers with the nearest DynamicResourceManager among its parents. GetAsset
 * answers from the cache at once, or starts DoLoad. DoLoad waits for the dynamic manifest, loads
 * the asset as a GameObject and passes it to the subclass's OnAssetLoaded to cache and deliver.
 * After cacheTimeoutSeconds the bundle is unloaded, the cache entry is dropped and unused assets
 * are freed, so a later request loads again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
    public abstract class AssetBundleMap<T> : MonoBehaviour, AssetBundleMap where T : UnityEngine.Object
    {
        public string resourceName;
        public string assetBundleName;

        /// <summary>
        /// Key under which DynamicResourceManager stores this map.
        /// </summary>
        public string ResourceName
        {
            get { return this.resourceName; }
        }

        /// <summary>
        /// Counted from when each load finishes, not from the last cache hit.
        /// </summary>
        public float cacheTimeoutSeconds = 30.0f;

        /// <summary>
        /// Filled by subclasses in OnAssetLoaded and emptied per asset by DelayedUnloadRequest.
        /// </summary>
        protected Dictionary<string, T> cachedAssets = new Dictionary<string, T>();

        private void Awake()
        {
            // Also checks this GameObject itself. Without a manager, the map stays unregistered
            // and can't be found by name.
            DynamicResourceManager manager = this.GetComponentInParent<DynamicResourceManager>();
            if (manager != null)
            {
                manager.Add(this);
            }
        }

        /// <summary>
        /// Lets callers that don't know T use the map; the wrapper passes the typed asset on as
        /// UnityEngine.Object.
        /// </summary>
        UnityEngine.Object AssetBundleMap.GetAsset(string assetName, AssetLoadedFunc<UnityEngine.Object> callbackFunc)
        {
            AssetLoadedFunc<T> wrapperCallbackFunc = (string loadedAssetName, T asset) => {
                callbackFunc(loadedAssetName, asset); };
            return this.GetAsset(assetName, wrapperCallbackFunc);
        }

        /// <summary>
        /// Returns the cached asset, or null when a load is started. On a hit, the callback runs
        /// synchronously before returning. Two requests for the same uncached name before the first
        /// load finishes each start their own load and their own unload timer.
        /// </summary>
        public T GetAsset(string assetName, AssetLoadedFunc<T> callbackFunc)
        {
            if (string.IsNullOrEmpty(assetName))
            {
                throw new ArgumentException("Must pass an assetName that is not null and is non-empty");
            }

            if (callbackFunc == null)
            {
                throw new NullReferenceException("callbackFunc should not be null");
            }

            T result = null;
            if (!this.cachedAssets.TryGetValue(assetName, out result))
            {
                this.StartCoroutine(this.DoLoad(assetName, callbackFunc));
                // Return null
            }
            else
            {
                // Return cached result
                callbackFunc(assetName, result);
                return result;
            }
            return null;
        }

        private IEnumerator DoLoad(string assetName, AssetLoadedFunc<T> callbackFunc)
        {
            LogUtils.Log("AssetBundleMap.DoLoad() [assetName=" + assetName + "]");

            // Wait for manifest to be loaded
            if (AssetBundleInitialiser.Instance != null)
            {
                // Polls once per frame with no timeout. With no initialiser instance, the wait is
                // skipped after logging.
                while (!AssetBundleInitialiser.Instance.IsManifestLoaded(AssetBundleType.Dynamic))
                {
                    yield return null;
                }
            }
            else
            {
                LogUtils.LogError("AssetBundleInitialiser.Instance is not set");
            }

            yield return this.StartCoroutine(this.LoadAsset(assetName, callbackFunc));

            // The timer runs even when the load failed and nothing was cached.
            yield return new WaitForSeconds(this.cacheTimeoutSeconds);

            yield return this.StartCoroutine(this.DelayedUnloadRequest(assetName));
        }

        private IEnumerator LoadAsset(string assetName, AssetLoadedFunc<T> callbackFunc)
        {
            // Always asks for GameObject, so subclasses extract their asset from a prefab.
            AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync(AssetBundleType.Dynamic, this.assetBundleName, assetName, typeof(GameObject));

            if (request == null)
            {
                // Ends without calling the callback, but DoLoad still waits out the timeout and
                // unloads.
                yield break;
            }

            yield return this.StartCoroutine(request);

            this.OnAssetLoaded(assetName, callbackFunc, request);
        }

        private IEnumerator DelayedUnloadRequest(string assetName)
        {
            yield return UnityUtils.WaitEndOfFrame; // Wait end of frame prevents SetSpriteMaterial() / SetSpriteTexture() from coroutine race condition
            // Unloads by bundle name, which covers the whole bundle and not just this one asset.
            AssetBundleManager.UnloadAssetBundle(AssetBundleType.Dynamic, this.assetBundleName);

            this.cachedAssets.Remove(assetName);
            yield return UnityUtils.WaitEndOfFrame; // Wait end of frame prevents GameObjects giving null reference exeptions
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Implementations take T from the finished request, store it in cachedAssets and call the
        /// callback; on failure they only log.
        /// </summary>
        protected abstract void OnAssetLoaded(string assetName, AssetLoadedFunc<T> callbackFunc, AssetBundleLoadAssetOperation request);

    }
}
