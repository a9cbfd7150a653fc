namespace AssetBundles
{
    /// <summary>
    /// What DynamicResourceManager holds of an AssetBundleMap&lt;T&gt;, whatever its asset type.
    /// </summary>
    public interface AssetBundleMap
    {
        string ResourceName { get; }

        UnityEngine.Object GetAsset(string assetName, AssetLoadedFunc<UnityEngine.Object> callbackFunc);
    }
}
