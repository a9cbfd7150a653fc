using System.Collections;
using UnityEngine;

namespace Scripts.Utils
{
	/// <summary>
	/// Wrapper for StartCoroutine that uses a game object that persists between scenes.
	/// </summary>
	public class Coroutiner : MonoBehaviour
	{
		private static Coroutiner instance;

		/// <summary>
		/// Created on first use, so a coroutine can start even when no Coroutiner exists in the
		/// scene.
		/// </summary>
		private static Coroutiner Instance
		{
			get
			{
				if (instance == null) {
					GameObject go = new GameObject();
					instance = go.AddComponent<Coroutiner>();
				}
				return instance;
			}
		}

		public void Awake()
		{
			// Instance already exists, destroy any new ones that are created.
			if (instance != null && instance != this) {
				Destroy(this.gameObject);
			}
			else {
				// If instance does not already exist, mark this as not destroyable between scenes.
				DontDestroyOnLoad(this.gameObject);
			}
		}

		/// <summary>
		/// Coroutines started here keep running across scene loads, because the host object is
		/// never destroyed on load.
		/// </summary>
		public static Coroutine Start(IEnumerator routine)
		{
			return Instance.StartCoroutine(routine);
		}
	}
}
