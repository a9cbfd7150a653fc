// Part of the stand-in for the Unity engine: JSON of an object's serialized fields (public fields
// and [SerializeField] ones; no properties), as Unity's JsonUtility writes and reads them.
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions s_Options = Options(false);
		static readonly JsonSerializerOptions s_Pretty = Options(true);

		static JsonSerializerOptions Options(bool indented)
		{
			DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
			// Unlike Unity, which writes a nested custom class only when it is marked
			// [Serializable] and skips dictionaries, these options ignore [Serializable] and leave
			// dictionaries to System.Text.Json.
			resolver.Modifiers.Add(info =>
			{
				if (info.Kind != JsonTypeInfoKind.Object)
					return;
				for (int i = info.Properties.Count - 1; i >= 0; i--)
					if (!(info.Properties[i].AttributeProvider is FieldInfo f) || f.IsDefined(typeof(NonSerializedAttribute), false))
						info.Properties.RemoveAt(i);
				for (Type t = info.Type; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic))
						if (f.IsDefined(typeof(SerializeField), true))
						{
							JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
							p.Get = f.GetValue;
							p.Set = f.SetValue;
							info.Properties.Add(p);
						}
			});
			return new JsonSerializerOptions { IncludeFields = true, WriteIndented = indented, TypeInfoResolver = resolver };
		}

		public static string ToJson(object obj) => ToJson(obj, false);
		public static string ToJson(object obj, bool prettyPrint) =>
			obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? s_Pretty : s_Options);

		public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json))
				return null;
			try
			{
				return JsonSerializer.Deserialize(json, type, s_Options);
			}
			catch (JsonException e)
			{
				throw new ArgumentException("JSON parse error: " + e.Message, e);
			}
		}
	}
}
