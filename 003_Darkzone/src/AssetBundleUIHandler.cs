/*
 * Swaps sprites on UI Images and SpriteRenderers using a static asset bundle picked by quality.
 * Sprites are grouped into named sets, and each entry holds the sprite currently in use, the asset
 * name to load and the targets to update. Each set also keeps listener components. LoadAssets
 * walks every set and entry in order, loads a prefab for each entry and reads the sprite from its
 * Image. It then applies that sprite to the targets, notifies the set's listeners and records the
 * sprite as current. Missing pieces are logged and skipped, except a null load request, which ends
 * the whole pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AssetBundles;

[System.Serializable]
public class SpriteSwapSet
{
    public string setName;
    /// <summary>
    /// Entries processed in list order by LoadAssets; a null entry is logged and skipped.
    /// </summary>
    public List<UISpriteSwap> spriteSwapDetails;

    /// <summary>
    /// Listeners called after each swap in this set; only those implementing ISpriteSwapHandler are
    /// invoked.
    /// </summary>
    public List<MonoBehaviour> spriteSwapHandlers;

    /// <summary>
    /// Registers a sprite with no targets yet, using its name as the asset name to load later. The
    /// target lists start empty so ReplaceSprites can iterate them. Needs spriteSwapDetails to be
    /// non-null, as GetSwapSet guarantees for sets it creates.
    /// </summary>
    public void AddSprite(Sprite sprite)
    {
        UISpriteSwap spriteSwap = new UISpriteSwap();
        spriteSwap.sdSprite = sprite;
        spriteSwap.hdTextureName = sprite.name;
        spriteSwap.images = new List<Image>();
        spriteSwap.spriteRenderers = new List<SpriteRenderer>();

        this.spriteSwapDetails.Add(spriteSwap);
    }
}

[System.Serializable]
public class UISpriteSwap
{
    /// <summary>
    /// Sprite in use; LoadAssets replaces it with the loaded sprite after targets and listeners are
    /// updated.
    /// </summary>
    public Sprite sdSprite;
    /// <summary>
    /// Name of the prefab in the bundle whose Image carries the replacement sprite.
    /// </summary>
    public string hdTextureName;

    public List<Image> images;
    public List<SpriteRenderer> spriteRenderers;
}

public class AssetBundleUIHandler : AssetBundleHandler {

    public List<SpriteSwapSet> swapSets;

    /// <summary>
    /// Linear search by exact setName that returns the first match. With createSet true, a missing
    /// name adds and returns an empty set with both lists initialised; otherwise it returns null.
    /// Example: GetSwapSet("menu", true) on a list without "menu" appends a set named "menu" with
    /// no entries.
    /// </summary>
    public SpriteSwapSet GetSwapSet(string name, bool createSet = false)
    {
        for (int i = 0; i < this.swapSets.Count; ++i)
        {
            SpriteSwapSet swapSet = this.swapSets[i];
            if (swapSet.setName == name)
            {
                return swapSet;
            }
        }

        if (createSet)
        {
            SpriteSwapSet swapSet = new SpriteSwapSet();
            swapSet.setName = name;
            swapSet.spriteSwapDetails = new List<UISpriteSwap>();
            swapSet.spriteSwapHandlers = new List<MonoBehaviour>();
            this.swapSets.Add(swapSet);
            return swapSet;
        }

        return null;
    }

    protected override IEnumerator LoadAssets(AssetBundles.AssetQuality quality)
    {
        System.Type gameObjectType = typeof(GameObject);
        string bundleName = this.GetBundleName(quality);

        for (int j = 0; j < this.swapSets.Count; ++j)
        {
            SpriteSwapSet swapSet = this.swapSets[j];

            if (swapSet != null)
            {
                for (int i = 0; i < swapSet.spriteSwapDetails.Count; ++i)
                {
                    UISpriteSwap spriteSwap = swapSet.spriteSwapDetails[i];

                    if (spriteSwap != null)
                    {
                        // Loads a GameObject, not a sprite; the sprite is taken from the prefab's
                        // Image component below.
                        var request = AssetBundleManager.LoadAssetAsync(AssetBundleType.Static, bundleName, spriteSwap.hdTextureName, gameObjectType);

                        if (request == null)
                        {
                            // Ends the whole coroutine, leaving every later entry and set with its
                            // old sprite.
                            yield break;
                        }

                        // Waits until the load operation reports IsDone, which also happens on a
                        // download error.
                        yield return this.StartCoroutine(request);

                        GameObject spriteHoldingPrefab = request.GetAsset<GameObject>();
                        if (spriteHoldingPrefab != null)
                        {
                            Image image = spriteHoldingPrefab.GetComponent<Image>();
                            if (image != null)
                            {
                                Sprite loadedSprite = image.sprite;
                                if (loadedSprite != null)
                                {
                                    // Targets are updated before listeners hear about it. sdSprite
                                    // changes only afterwards, so during OnSpriteSwap the entry
                                    // still holds the previous sprite while the new one arrives as
                                    // an argument.
                                    this.ReplaceSprites(swapSet, spriteSwap, loadedSprite, quality);

                                    // Send out notifications
                                    this.InvokeSwapHandlers(swapSet, spriteSwap, loadedSprite);

                                    spriteSwap.sdSprite = loadedSprite;
                                }
                                else
                                {
                                    LogUtils.LogError("Image for texture [" + spriteSwap.hdTextureName + "] in Asset Bundle has no Sprite set");
                                }
                            }
                            else
                            {
                                LogUtils.LogError("GameObject for texture [" + spriteSwap.hdTextureName + "] in Asset Bundle lacks Image component");
                            }
                        }
                        else
                        {
                            LogUtils.LogError("Could not find GameObject for Texture [" + spriteSwap.hdTextureName + "] in Asset Bundle");
                        }
                    }
                    else
                    {
                        LogUtils.LogError("UISpriteSwap in set is null [setName=" + swapSet.setName + ", index=" + i + "]");
                    }
                }
            }
            else
            {
                LogUtils.LogError("SpriteSwapSet is null [index=" + j + "]");
            }
        }
    }

    /// <summary>
    /// Calls OnSpriteSwap on each listener in list order. Null slots are skipped silently;
    /// components that aren't ISpriteSwapHandler are skipped with a warning.
    /// </summary>
    private void InvokeSwapHandlers(SpriteSwapSet set, UISpriteSwap spriteSwap, Sprite loadedSprite)
    {
        for (int i = 0; i < set.spriteSwapHandlers.Count; ++i)
        {
            MonoBehaviour monoBehaviour = set.spriteSwapHandlers[i];
            if (monoBehaviour == null)
            {
                continue;
            }

            ISpriteSwapHandler spriteSwapHandler = monoBehaviour as ISpriteSwapHandler;
            if (spriteSwapHandler == null)
            {
                LogUtils.LogWarning("monoBehaviour [name=" + monoBehaviour.name + ", type=" + monoBehaviour.GetType() + "] is not an ISpriteSwapHandler");
                continue;
            }

            spriteSwapHandler.OnSpriteSwap(spriteSwap, loadedSprite);
        }
    }

    /// <summary>
    /// Applies the sprite to every non-null Image first, then to every non-null SpriteRenderer,
    /// through Utils.SpriteSwap.Replace. A false result is logged with the set name, texture name
    /// and index, and the loop carries on with the next target.
    /// </summary>
    private void ReplaceSprites(SpriteSwapSet set, UISpriteSwap spriteSwap, Sprite sprite, AssetBundles.AssetQuality quality)
    {
        for (int i = 0; i < spriteSwap.images.Count; ++i)
        {
            Image image = spriteSwap.images[i];
            if (image == null)
            {
                continue;
            }

            if (!Utils.SpriteSwap.Replace(sprite, image, true))
            {
                LogUtils.LogError("Failed to replace Sprite on Image [setName=" + set.setName + ", texture=" + spriteSwap.hdTextureName + ", index=" + i + "]");
                continue;
            }
        }
        for (int i = 0; i < spriteSwap.spriteRenderers.Count; ++i)
        {
            SpriteRenderer spriteRenderer = spriteSwap.spriteRenderers[i];
            if (spriteRenderer == null)
            {
                continue;
            }

            if (!Utils.SpriteSwap.Replace(sprite, spriteRenderer, true))
            {
                LogUtils.LogError("Failed to replace Sprite on SpriteRenderer [setName=" + set.setName + ", texture=" + spriteSwap.hdTextureName + ", index=" + i + "]");
                continue;
            }
        }
    }
}
