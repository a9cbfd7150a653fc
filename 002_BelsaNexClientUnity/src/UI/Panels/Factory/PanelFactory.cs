/*
 * Keeps at most one clone per prefab, keyed by the prefab's instance ID. The clone is created with
 * GameObject.Instantiate on the first request and returned on later ones. The typed overload keys
 * by the prefab's GameObject, so it shares clones with the untyped one.
 */
namespace BelsaNex.ClientUnity.UI.Panels.Factory
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// A <see cref="IPanelFactory"/> that caches instances by their GameObject ID.
	/// </summary>
	public class PanelFactory: IPanelFactory
	{
		private Dictionary<int, GameObject> instances;


		public PanelFactory()
		{
			instances = new Dictionary<int, GameObject>();
		}

		public GameObject GetObject(GameObject prefab)
		{
			if (prefab == null)
			{
				throw new ArgumentNullException("Prefab cannot be null");
			}

			int id = prefab.GetInstanceID();
			GameObject retVal = null;
			instances.TryGetValue(id, out retVal);
			if (retVal == null)
			{
				retVal = Instantiate(prefab);
				instances[id] = retVal;
			}
			return retVal;
		}

		public T GetObject<T>(T prefab) where T : MonoBehaviour
		{
			if (prefab == null)
			{
				throw new ArgumentNullException("Prefab cannot be null");
			}
            
            
			int id = prefab.gameObject.GetInstanceID();
			GameObject retVal = null;
			instances.TryGetValue(id, out retVal);
			if (retVal == null)
			{
				retVal = Instantiate(prefab.gameObject);
				instances[id] = retVal;
			}
			return retVal.GetComponent<T>();
		}

		private GameObject Instantiate(GameObject prefab)
		{
			return GameObject.Instantiate(prefab);
		}

		public bool HasInstance(GameObject prefab)
		{
			if (prefab == null)
			{
				throw new ArgumentNullException("Prefab cannot be null");
			}

			int id = prefab.GetInstanceID();
			return instances.ContainsKey(id);
		}

		public void ReleaseObject(GameObject prefab)
		{
			if (prefab == null)
			{
				throw new ArgumentNullException("Prefab cannot be null");
			}

			int id = prefab.GetInstanceID();
			GameObject cachedClone = null;
			instances.TryGetValue(id, out cachedClone);
			if (cachedClone != null)
			{
				// The key stays in the dictionary, so HasInstance keeps returning true; once the
				// clone is destroyed, it compares equal to null, and GetObject instantiates a
				// fresh one.
				GameObject.Destroy(cachedClone);
			}
		}
    }
}
