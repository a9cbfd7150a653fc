/*
 * Test panel that, on Start, asks the DynamicResourceManager singleton for a named sprite and a
 * named prefab. It shows the sprite on targetImage and instantiates the prefab under this panel
 * once each load callback fires.
 */
using UnityEngine;
using UnityEngine.UI;
using AssetBundles;

public class AssetBundleSpriteTestPanel : MonoBehaviour {

    public Image targetImage;
    public string loadingSpriteName;
    public string loadingPrefabName;

    float startTime;

    public void Start()
    {
        this.startTime = Time.time;
        // Gives the cached sprite on a hit, or null while loading; the callback sets the real
        // sprite when it arrives.
        this.targetImage.sprite = DynamicResourceManager.Instance.GetTestSprite(this.loadingSpriteName, this.SetSpriteCallback);
        DynamicResourceManager.Instance.GetTestPrefab(this.loadingPrefabName, this.PrefabLoadedCallback);
    }

    private void SetSpriteCallback(string spriteName, Sprite sprite)
    {
        this.targetImage.sprite = sprite;
    }

    private void PrefabLoadedCallback(string assetName, GameObject prefab)
    {
        GameObject instance = GameObject.Instantiate(prefab, this.transform);
        DynamicAssetTestScript script = instance.GetComponent<DynamicAssetTestScript>();
    }
}
