// Part of the stand-in for the Unity engine: materials and shaders. Nothing is drawn: a material
// keeps the properties code sets on it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, object> m_Properties = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			m_Properties = new Dictionary<string, object>(source.m_Properties);
			name = source.name;
		}
		internal Material() { shader = new Shader(); }

		internal override Object CloneAsset() => new Material(this);

		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return Get("_MainTex_ST:scale", Vector2.one); } set { m_Properties["_MainTex_ST:scale"] = value; } }
		public Vector2 mainTextureOffset { get { return Get("_MainTex_ST:offset", Vector2.zero); } set { m_Properties["_MainTex_ST:offset"] = value; } }

		T Get<T>(string name, T fallback) => m_Properties.TryGetValue(name, out object v) && v is T t ? t : fallback;
		static string Name(int id) => Shader.NameOf(id);

		public void SetFloat(string name, float value) => m_Properties[name] = value;
		public void SetFloat(int nameID, float value) => SetFloat(Name(nameID), value);
		public float GetFloat(string name) => Get(name, 0f);
		public float GetFloat(int nameID) => GetFloat(Name(nameID));
		public void SetInt(string name, int value) => SetFloat(name, value);
		public int GetInt(string name) => (int)GetFloat(name);
		public void SetColor(string name, Color value) => m_Properties[name] = value;
		public void SetColor(int nameID, Color value) => SetColor(Name(nameID), value);
		public Color GetColor(string name) => Get(name, Color.white);
		public Color GetColor(int nameID) => GetColor(Name(nameID));
		public void SetTexture(string name, Texture value) => m_Properties[name] = value;
		public void SetTexture(int nameID, Texture value) => SetTexture(Name(nameID), value);
		public Texture GetTexture(string name) => Get<Texture>(name, null);
	}

	public sealed class Shader : Object
	{
		static readonly List<string> s_Ids = new List<string>();

		internal Shader() { }

		/// <summary>
		/// Never null here, whatever the name; Unity's Shader.Find returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };

		public static int PropertyToID(string name)
		{
			lock (s_Ids)
			{
				int id = s_Ids.IndexOf(name);
				if (id < 0)
				{
					id = s_Ids.Count;
					s_Ids.Add(name);
				}
				return id;
			}
		}

		internal static string NameOf(int id)
		{
			lock (s_Ids)
				return id >= 0 && id < s_Ids.Count ? s_Ids[id] : "#" + id;
		}

		/// <summary>
		/// Always true here; in Unity it is false when the shader cannot run on the device's
		/// graphics hardware.
		/// </summary>
		public bool isSupported => true;
	}
}
