/*
 * Caches one instance per prefab, keyed by the prefab's instance ID. GetObject reuses or creates
 * that instance, ReleaseObject destroys it, and HasInstance reports whether a key is recorded.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.UI.PanelFactory
{
    public class PanelFactory : IPanelFactory
    {
        private Dictionary<int, GameObject> instances;

        public PanelFactory()
        {
            instances = new Dictionary<int, GameObject>();
        }

        public GameObject GetObject(GameObject prefab)
        {
            var key = prefab.GetInstanceID();

            GameObject instance = null;
            // A missing key and a destroyed instance both come out as null here, because destroyed
            // Unity objects compare equal to null, so either case leads to a fresh instance.
            instances.TryGetValue(key, out instance);
            
            //if they havent been created
            if (instance == null)
            {
                instance = Instantiate(prefab);
                instances[key] = instance;
            }

            return instance;
        }

        private GameObject Instantiate(GameObject prefab)
        {
            var result = GameObject.Instantiate(prefab);
            return result;
        }

        public bool HasInstance(GameObject prefab)
        {
            var key = prefab.GetInstanceID();
            return instances.ContainsKey(key);
        }

        public void ReleaseObject(GameObject prefab)
        {
            // The key stays in the dictionary, so HasInstance still returns true after a release.
            var key = prefab.GetInstanceID();

            GameObject instance = null;
            instances.TryGetValue(key, out instance);
            
            //if it has been created
            if (instance != null)
            {
                GameObject.Destroy(instance);
            }
        }
    }
}
