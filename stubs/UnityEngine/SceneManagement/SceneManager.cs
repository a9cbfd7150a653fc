// Part of the stand-in for the Unity engine: scenes. No scene files: loading a scene makes the root
// behaviours that the host registered for its name (Host.RegisterScene), each on its own root object,
// and destroys the objects of the scene before, less those kept by DontDestroyOnLoad. The roots are all
// built (and the host's scene data set on them) before any of them wakes.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene : IEquatable<Scene>
	{
		readonly string m_Name;

		internal Scene(string name) { m_Name = name; }

		public string name => m_Name;
		public bool IsValid() => m_Name != null;

		public static bool operator ==(Scene a, Scene b) => a.m_Name == b.m_Name;
		public static bool operator !=(Scene a, Scene b) => a.m_Name != b.m_Name;
		public bool Equals(Scene other) => m_Name == other.m_Name;
		public override bool Equals(object other) => other is Scene s && Equals(s);
		public override int GetHashCode() => m_Name == null ? 0 : m_Name.GetHashCode();
	}

	public enum LoadSceneMode { Single }

	public static class SceneManager
	{
		static readonly Dictionary<string, (Type[] roots, Action<GameObject> data)> s_RootComponents = new Dictionary<string, (Type[], Action<GameObject>)>();
		static readonly List<KeyValuePair<string, AsyncOperation>> s_Pending = new List<KeyValuePair<string, AsyncOperation>>();
		static string s_Active = "";

		public static Scene GetActiveScene() => new Scene(s_Active);

		internal static void Register(string sceneName, Type[] rootComponents, Action<GameObject> sceneData) => s_RootComponents[sceneName] = (rootComponents, sceneData);

		// like Unity, the load happens at the start of the next frame (an async one once its
		// allowSceneActivation is true)
		public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			if (!s_RootComponents.ContainsKey(sceneName))
				Debug.LogWarning("Scene '" + sceneName + "' is not registered with the stand-in's host: it loads empty");
			AsyncOperation operation = new AsyncOperation();
			s_Pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, operation));
			return operation;
		}

		internal static void RunPendingLoads()
		{
			foreach (KeyValuePair<string, AsyncOperation> load in s_Pending.ToArray())
			{
				if (!load.Value.allowSceneActivation)
					continue;
				s_Pending.Remove(load);
				Load(load.Key);
				load.Value.SetDone();
			}
		}

		static void Load(string sceneName)
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.transform.parent == null && !go.m_DontDestroyOnLoad)
					Object.DestroyImmediate(go);
			s_Active = sceneName;
			if (s_RootComponents.TryGetValue(sceneName, out var scene))
				Engine.LoadScene(scene.roots, scene.data);
		}

		internal static void Reset()
		{
			s_RootComponents.Clear();
			s_Pending.Clear();
			s_Active = "";
		}
	}
}
