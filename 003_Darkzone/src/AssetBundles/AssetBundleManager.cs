/*
 * Routes asset bundle operations to one sub-manager per AssetBundleType. The Instance getter
 * lazily builds a root GameObject that persists across scene loads, with one child
 * AssetBundleSubManager per enum value, kept in a list whose position serves as the type's index.
 * Each static method goes through Instance, so the first call of any of them builds this
 * hierarchy. It then looks up the sub-manager for the type and forwards the call, returning null
 * or doing nothing when no sub-manager is found.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
    public class AssetBundleManager : MonoBehaviour
    {
        private static AssetBundleManager instance;
        /// <summary>
        /// Indexed by the int value of AssetBundleType and filled once, when Instance first builds
        /// the manager.
        /// </summary>
        private List<AssetBundleSubManager> subManagers;

        public static AssetBundleManager Instance
        {
            get 
            {
                // Creation happens only here; the result is kept in the static field, so later
                // calls reuse the same object.
                if (instance == null)
                {
                    var go = new GameObject("AssetBundleManager", typeof(AssetBundleManager));
                    // Keeps the manager, and the sub-managers parented under it, alive across
                    // scene loads.
                    DontDestroyOnLoad(go);

                    instance = go.GetComponent<AssetBundleManager>();

                    if (instance.subManagers == null)
                    {
                        instance.subManagers = new List<AssetBundleSubManager>();
                    }

                    // Enum.GetValues returns the values sorted by value, so list position n holds
                    // the nth value's sub-manager; lookups by cast line up only when the values
                    // run 0, 1, 2 without gaps.
                    foreach (var t in Enum.GetValues(typeof(AssetBundleType))) 
                    {
                        var type = (AssetBundleType) t;
                        var subManager = CreateSubManager(type.ToString());
                        subManager.transform.SetParent(instance.transform);
                        
                        instance.subManagers.Add(subManager);
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Sets the base URL on the given type's sub-manager; an unknown type is ignored after the
        /// lookup logs an error.
        /// </summary>
        public static void SetDownloadUrl(AssetBundleType assetBundleType, string baseDownloadingURL)
        {
            var self = Instance;
            var subManager = self.GetSubManagerOfType(assetBundleType);

            if (subManager != null) 
            {
                subManager.baseDownloadingURL = baseDownloadingURL;    
            }
        }
        
        /// <summary>
        /// Load AssetBundleManifest.
        /// </summary>
        public static AssetBundleLoadManifestOperation Initialize(AssetBundleType assetBundleType, string manifestAssetBundleName)
        {
            var self = Instance;
            var subManager = self.GetSubManagerOfType(assetBundleType);

            if (subManager != null) 
            {
                return subManager.Initialize(manifestAssetBundleName);
            }

            // Callers get null instead of an operation when the lookup fails, so they need to
            // check for it before waiting on the result.
            return null;
        }

        /// <summary>
        /// Load AssetBundle and its dependencies.
        /// </summary>
        public static AssetBundleLoadAssetOperation LoadAssetAsync(
            AssetBundleType assetBundleType, string assetBundleName, string assetName, Type type)
        {

            var self = Instance;
            var subManager = self.GetSubManagerOfType(assetBundleType);

            if (subManager != null)
            {
                return subManager.LoadAssetAsync(assetBundleName, assetName, type);
            }

            return null;
        }

        /// <summary>
        /// Load all asset bundles and its dependencies.
        /// </summary>
        public static AssetBundleLoadAllAssetsAsyncOperation LoadAllAssetsAsync(
            AssetBundleType assetBundleType, string assetBundleName, Type type)
        {

            var self = Instance;
            var subManager = self.GetSubManagerOfType(assetBundleType);

            if (subManager != null)
            {
                return subManager.LoadAllAssetsAsync(assetBundleName, type);
            }

            return null;
        }


        /// <summary>
        /// Unload assetbundle and its dependencies.
        /// </summary>
        public static void UnloadAssetBundle(AssetBundleType assetBundleType, string assetBundleName)
        {
            var self = Instance;
            var subManager = self.GetSubManagerOfType(assetBundleType);

            if (subManager != null)
            {
                subManager.UnloadAssetBundle(assetBundleName);
            }
        }

        /// <summary>
        /// Each sub-manager gets its own GameObject, named after its type's enum name.
        /// </summary>
        private static AssetBundleSubManager CreateSubManager(string name)
        {
            var go = new GameObject(name, typeof(AssetBundleSubManager));
            DontDestroyOnLoad(go);
            return go.GetComponent<AssetBundleSubManager>();
        }

        private AssetBundleSubManager GetSubManagerOfType(AssetBundleType assetBundleType)
        {
            int index = (int)assetBundleType;

            // Example: with three types the list holds indices 0 to 2, so a type whose value is 3
            // logs an error and returns null.
            if (index >= subManagers.Count)
            {
                LogUtils.LogError("Index from type is out of bounds [assetBundleType=" + assetBundleType + ", index=" + index + "]");
                return null;
            }

            var subManager = subManagers[index];

            // A null slot is logged but still returned, so callers see null in both failure cases.
            if (subManager == null)
            {
                LogUtils.LogError("AssetBundleSubManager is null [assetBundleType=" + assetBundleType + ", index=" + index + "]");
            }

            return  subManager;
        }
    }
}
