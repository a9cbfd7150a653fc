/*
 * Map whose sprites are stored in the bundle as prefabs carrying an Image. The sprite is read from
 * that Image, cached under the asset name and passed to the callback. If the prefab, its Image or
 * the Image's sprite is missing, the failure is logged, nothing is cached and the callback is not
 * called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AssetBundles
{
    public class AssetBundleSpriteMap : AssetBundleMap<Sprite>
    {
        protected override void OnAssetLoaded(string assetName, AssetLoadedFunc<Sprite> callbackFunc, AssetBundleLoadAssetOperation request)
        {
            GameObject asset = request.GetAsset<GameObject>();
            if (asset != null)
            {
                Image image = asset.GetComponent<Image>();
                if (image != null)
                {
                    Sprite sprite = image.sprite;
                    if (sprite != null)
                    {
                        // Caches the Sprite rather than the prefab, so cache hits skip the Image
                        // lookup.
                        this.cachedAssets[assetName] = sprite;
                        callbackFunc(assetName, sprite);
                    }
                    else
                    {
                        LogUtils.LogError("Image for sprite [" + assetName + "] does not have a Sprite attached");
                    }
                }
                else
                {
                    LogUtils.LogError("GameObject for sprite [" + assetName + "] in AssetBundle lacks Image component");
                }
            }
            else
            {
                LogUtils.LogError("Could not find GameObject for Sprite [" + assetName + "] in Asset Bundle");
            }
        }
    }
}
