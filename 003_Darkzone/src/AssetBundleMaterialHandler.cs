/*
 * Loads one texture per configured entry from the static asset bundle chosen for the requested
 * quality, and assigns each texture as its material's main texture. LoadAssets runs as a coroutine
 * and waits for each load before starting the next, so materials change one at a time in list
 * order. A null entry, a missing material or a missing texture is logged and skipped. A null load
 * request ends the whole pass instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AssetBundles;

[System.Serializable]
public class TextureSwapMaterial
{
    /// <summary>
    /// Material whose mainTexture gets replaced; an entry without one is logged and skipped.
    /// </summary>
    public Material targetMaterial;
    /// <summary>
    /// Asset name looked up in the bundle for this entry.
    /// </summary>
    public string textureName;
    public string sdTexturePath;
    public string hdTexturePath;
}

public class AssetBundleMaterialHandler : AssetBundleHandler {

    public string rootTexturePath;
    public List<TextureSwapMaterial> swapMaterials;

    protected override IEnumerator LoadAssets(AssetQuality quality)
    {
        System.Type textureType = typeof(Texture);
        string bundleName = this.GetBundleName(quality);

        for (int i = 0; i < this.swapMaterials.Count; ++i)
        {
            TextureSwapMaterial swapMaterial = this.swapMaterials[i];

            if (swapMaterial != null)
            {
                if (swapMaterial.targetMaterial != null)
                {
                    var request = AssetBundleManager.LoadAssetAsync(AssetBundleType.Static, bundleName, swapMaterial.textureName, textureType);

                    // Stops the coroutine outright, so entries after this one keep their current
                    // textures.
                    if (request == null)
                    {
                        yield break;
                    }

                    // Waits frame by frame until the operation's IsDone is true; a download error
                    // also ends the wait, and GetAsset then yields null.
                    yield return this.StartCoroutine(request);

                    Texture texture = request.GetAsset<Texture>();
                    if (texture != null)
                    {
                        swapMaterial.targetMaterial.mainTexture = texture;
                    }
                    else
                    {
                        LogUtils.LogError("Failed to load texture [" + swapMaterial.textureName + "] from Asset Bundle");
                    }
                }
                else
                {
                    LogUtils.LogError("Material does not exist for [" + swapMaterial.textureName + "]");
                }
            }
            else
            {
                LogUtils.LogError("TextureSwapMaterial does not exist [index=" + i + "]");
            }
        }
    }
}
