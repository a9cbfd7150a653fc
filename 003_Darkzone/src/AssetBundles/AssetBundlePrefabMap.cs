/*
 * Map that caches the loaded GameObject itself as the prefab and passes it to the callback. A
 * missing prefab is logged, and the callback is not called.
 */
using UnityEngine;

namespace AssetBundles
{
    public class AssetBundlePrefabMap : AssetBundleMap<GameObject>
    {
        protected override void OnAssetLoaded(string assetName, AssetLoadedFunc<GameObject> callbackFunc, AssetBundleLoadAssetOperation request)
        {
            GameObject asset = request.GetAsset<GameObject>();
            if (asset != null)
            {
                // The indexer overwrites any existing entry for this name.
                this.cachedAssets[assetName] = asset;
                callbackFunc(assetName, asset);
            }
            else
            {
                LogUtils.LogError("Could not find prefab [" + assetName + "] in Asset Bundle");
            }
        }
    }
}
