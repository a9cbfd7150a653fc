// Part of the stand-in for the Unity engine: asset bundles. A bundle's content is not read: the
// assets asked of it are blank placeholders of the asked type; its manifest names no dependencies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		AssetBundle() { }

		/// <summary>
		/// The bytes are never read, so any array, even an empty one, gives a bundle, where Unity
		/// gives null for data that is not an asset bundle.
		/// </summary>
		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			return new AssetBundle();
		}

		/// <summary>
		/// Unity asks for typeof(Object) here; this stub asks for GameObject, so the placeholder
		/// made is a game object.
		/// </summary>
		public Object LoadAsset(string name) => LoadAsset(name, typeof(GameObject));
		public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
		public Object LoadAsset(string name, Type type) => Placeholders.Get("bundle" + GetInstanceID() + ":" + name, type, Path.GetFileNameWithoutExtension(name));
		public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest(LoadAsset(name, type));
		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => LoadAssetAsync(name, typeof(T));
		/// <summary>
		/// Always empty, whatever the type, since the bundle's content is not read.
		/// </summary>
		public AssetBundleRequest LoadAllAssetsAsync(Type type) => new AssetBundleRequest(new Object[0]);

		/// <summary>
		/// The flag is ignored: only the bundle is marked destroyed, while Unity with true also
		/// destroys the objects loaded from it.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) => m_Destroyed = true;
	}

	public sealed class AssetBundleRequest : ResourceRequest
	{
		readonly Object[] m_All;

		internal AssetBundleRequest(Object asset)
		{
			m_Asset = asset;
			m_All = asset == null ? new Object[0] : new[] { asset };
			SetDone();
		}

		internal AssetBundleRequest(Object[] all)
		{
			m_All = all;
			m_Asset = all.Length > 0 ? all[0] : null;
			SetDone();
		}

		public Object[] allAssets => m_All;
	}

	public sealed class AssetBundleManifest : Object
	{
		public string[] GetAllDependencies(string assetBundleName) => new string[0];

		// no build manifest is read: a bundle's hash is made from its name, so it stays the same
		public Hash128 GetAssetBundleHash(string assetBundleName)
		{
			byte[] md5 = MD5.HashData(Encoding.UTF8.GetBytes(assetBundleName ?? ""));
			return new Hash128(BitConverter.ToUInt32(md5, 0), BitConverter.ToUInt32(md5, 4), BitConverter.ToUInt32(md5, 8), BitConverter.ToUInt32(md5, 12));
		}
	}

	public struct Hash128 : IEquatable<Hash128>
	{
		readonly uint m_U32_0, m_U32_1, m_U32_2, m_U32_3;

		public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3)
		{
			m_U32_0 = u32_0;
			m_U32_1 = u32_1;
			m_U32_2 = u32_2;
			m_U32_3 = u32_3;
		}

		public bool isValid => m_U32_0 != 0 || m_U32_1 != 0 || m_U32_2 != 0 || m_U32_3 != 0;

		public static Hash128 Parse(string hashString)
		{
			string hex = (hashString ?? "").PadRight(32, '0');
			uint Part(int i)
			{
				uint v = 0;
				for (int b = 3; b >= 0; b--)
					v = v << 8 | Convert.ToByte(hex.Substring(i * 8 + b * 2, 2), 16);
				return v;
			}
			return new Hash128(Part(0), Part(1), Part(2), Part(3));
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder(32);
			foreach (uint v in new[] { m_U32_0, m_U32_1, m_U32_2, m_U32_3 })
				for (int b = 0; b < 4; b++)
					sb.Append(((v >> (8 * b)) & 0xFF).ToString("x2"));
			return sb.ToString();
		}

		public static bool operator ==(Hash128 a, Hash128 b) => a.Equals(b);
		public static bool operator !=(Hash128 a, Hash128 b) => !a.Equals(b);
		public bool Equals(Hash128 o) => m_U32_0 == o.m_U32_0 && m_U32_1 == o.m_U32_1 && m_U32_2 == o.m_U32_2 && m_U32_3 == o.m_U32_3;
		public override bool Equals(object obj) => obj is Hash128 h && Equals(h);
		public override int GetHashCode() => HashCode.Combine(m_U32_0, m_U32_1, m_U32_2, m_U32_3);
	}

	// the asset bundle cache: bundles fetched with a hash, kept in memory for this run
	public static class Caching
	{
		static readonly Dictionary<string, byte[]> s_Bundles = new Dictionary<string, byte[]>();

		public static bool ready => true;

		public static bool IsVersionCached(string url, Hash128 hash)
		{
			lock (s_Bundles)
				return s_Bundles.ContainsKey(url + "#" + hash);
		}

		internal static void Store(string url, Hash128 hash, byte[] bytes)
		{
			lock (s_Bundles)
				s_Bundles[url + "#" + hash] = bytes;
		}

		internal static bool TryGet(string url, Hash128 hash, out byte[] bytes)
		{
			lock (s_Bundles)
				return s_Bundles.TryGetValue(url + "#" + hash, out bytes);
		}

		internal static void Reset()
		{
			lock (s_Bundles)
				s_Bundles.Clear();
		}
	}
}
