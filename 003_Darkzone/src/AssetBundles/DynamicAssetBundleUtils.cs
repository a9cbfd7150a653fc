/*
 * Empty class with only a default constructor and no state.
 */
using UnityEngine;
using AssetBundles;

namespace AssetBundles
{
    public class DynamicAssetBundleUtils
    {
        public DynamicAssetBundleUtils()
        {
        }
    }
}
