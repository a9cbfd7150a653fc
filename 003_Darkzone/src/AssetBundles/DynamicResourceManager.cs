/*
 * Scene-wide singleton that indexes AssetBundleMaps by resource name and hands out the maps for
 * test sprites and test prefabs. Maps register themselves from their own Awake through Add. A
 * second manager destroys its GameObject on Awake, so the first instance stays in place. Lookups
 * cast the stored map to the subclass the caller expects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
    public class DynamicResourceManager : MonoBehaviour
    {
        private static DynamicResourceManager instance = null;
        private const string TestSprites = "test sprites";
        private const string TestPrefabs = "test prefabs";

        /// <summary>
        /// Created in the constructor so Add works whatever order the Awake calls run in.
        /// </summary>
        public Dictionary<string, AssetBundleMap> resources;

        public static DynamicResourceManager Instance
        {
            get { return instance; }
        }

        public DynamicResourceManager()
        {
            this.resources = new Dictionary<string, AssetBundleMap>();
        }

        private void Awake()
        {
            if (instance != null)
            {
                // Destroying the GameObject also removes any maps placed under this duplicate.
                UnityEngine.Object.Destroy(this.gameObject);
                return;
            }

            instance = this;
        }

        public void Add(AssetBundleMap bundleMap)
        {
            if (bundleMap == null)
            {
                LogUtils.LogError("Bundle map is null");
                return;
            }

            // Only a null name is rejected; an empty name is accepted as a key.
            if (bundleMap.ResourceName == null)
            {
                LogUtils.LogError("Bundle map name is null");
                return;
            }
            // Dictionary.Add throws on a name that is already registered, so a second map with the
            // same resourceName fails here.
            this.resources.Add(bundleMap.ResourceName, bundleMap);
        }

        public Sprite GetTestSprite(string assetName, AssetLoadedFunc<Sprite> loadedCallback)
        {
            AssetBundleSpriteMap map = this.GetSpriteMap(TestSprites);
            // map is null when nothing is registered under this name, and calling GetAsset then
            // throws.
            return map.GetAsset(assetName, loadedCallback);
        }

        public GameObject GetTestPrefab(string assetName, AssetLoadedFunc<GameObject> loadedCallback)
        {
            AssetBundlePrefabMap map = this.GetPrefabMap(TestPrefabs);
            return map.GetAsset(assetName, loadedCallback);
        }


        private AssetBundleSpriteMap GetSpriteMap(string mapName)
        {
            AssetBundleMap resource = null;
            if (this.resources.TryGetValue(mapName, out resource))
            {
                // The direct cast throws InvalidCastException if the name holds another map
                // subclass; an unknown name returns null.
                return (AssetBundleSpriteMap)resource;
            }
            return null;
        }

        private AssetBundlePrefabMap GetPrefabMap(string mapName)
        {
            AssetBundleMap resource = null;
            if (this.resources.TryGetValue(mapName, out resource))
            {
                return (AssetBundlePrefabMap)resource;
            }
            return null;
        }
    }
}
