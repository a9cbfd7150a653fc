// Part of the stand-in for the Unity engine: Resources. The project's Resources folders are not
// shipped: a load answers a blank placeholder of the asked type (a prefab is a blank game object
// outside the scene), and a TextAsset the file of that name under UNITY_RESOURCES_PATH if there is one.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) => Load(path, typeof(GameObject));
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static Object Load(string path, Type systemTypeInstance) => Placeholders.Get("resources:" + path, systemTypeInstance, path);

		public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(GameObject));
		public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest request = new ResourceRequest { m_Asset = Load(path, type) };
			request.SetDone();
			return request;
		}

		public static void UnloadAsset(Object assetToUnload) { }

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.SetDone();
			return op;
		}
	}

	// the placeholder assets: one for each path and type, as Unity answers the same asset each time
	internal static class Placeholders
	{
		static readonly string[] s_TextExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".fnt" };
		static readonly Dictionary<(string, Type), Object> s_Made = new Dictionary<(string, Type), Object>();

		internal static void Reset() => s_Made.Clear();

		internal static Object Get(string key, Type type, string path)
		{
			if (s_Made.TryGetValue((key, type), out Object made) && made)
				return made;
			return s_Made[(key, type)] = Make(type, path);
		}

		internal static Object Make(Type type, string path)
		{
			string name = Path.GetFileName(path ?? "");
			if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject asset = Engine.CreateAsset(name, type == typeof(Object) ? null : type);
				return type == typeof(GameObject) || type == typeof(Object) ? asset : asset.GetComponent(type);
			}
			if (type == typeof(TextAsset))
				return new TextAsset(ReadText(path)) { name = name };
			if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type))
				return null;
			Object made = (Object)Activator.CreateInstance(type, true);
			made.name = name;
			return made;
		}

		static byte[] ReadText(string path)
		{
			string root = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
			if (!string.IsNullOrEmpty(root))
				foreach (string ext in s_TextExtensions)
				{
					string file = Path.Combine(root, path + ext);
					if (File.Exists(file))
						return File.ReadAllBytes(file);
				}
			return new byte[0];
		}
	}
}
