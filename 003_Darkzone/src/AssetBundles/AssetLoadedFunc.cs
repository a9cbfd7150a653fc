namespace AssetBundles
{
    /// <summary>
    /// Called with an asset of a dynamic bundle once it is loaded.
    /// </summary>
    public delegate void AssetLoadedFunc<T>(string assetName, T asset) where T : UnityEngine.Object;
}
