// Part of the stand-in for the Unity engine: the base of every engine object (names, identity,
// Unity's "destroyed equals null", Instantiate, Destroy, Find).
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextInstanceId;

		readonly int m_InstanceId = Interlocked.Increment(ref s_NextInstanceId);
		string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }
		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() => m_InstanceId;

		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
		public override int GetHashCode() => m_InstanceId;

		static bool IsAlive(Object o) => (object)o != null && !o.m_Destroyed;
		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null || (object)b == null || a.m_Destroyed || b.m_Destroyed)
				return !IsAlive(a) && !IsAlive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => IsAlive(o);

		// a copy of an asset that is not a game object (material, texture...): its fields as they are
		internal virtual Object CloneAsset() => (Object)MemberwiseClone();

		public static Object Instantiate(Object original) => Engine.Instantiate(original, null, false, null, null);
		public static Object Instantiate(Object original, Transform parent) => Engine.Instantiate(original, parent, false, null, null);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) =>
			Engine.Instantiate(original, parent, instantiateInWorldSpace, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
			Engine.Instantiate(original, null, true, position, rotation);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) =>
			Engine.Instantiate(original, parent, true, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
			(T)Instantiate((Object)original, parent, worldPositionStays);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
			(T)Instantiate((Object)original, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
			(T)Instantiate((Object)original, position, rotation, parent);

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (IsAlive(obj)) Engine.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (IsAlive(obj)) Engine.DestroyNow(obj); }
		/// <summary>
		/// The allowDestroyingAssets flag is ignored here, so an asset is destroyed as any other
		/// object, whereas Unity refuses to destroy an asset unless that flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => DestroyImmediate(obj);
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (IsAlive(go)) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.FindObjects(type, false))
				return o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (Object o in Engine.FindObjects(typeof(T), false))
				found.Add((T)o);
			return found.ToArray();
		}
		public static Object[] FindObjectsOfType(Type type) => new List<Object>(Engine.FindObjects(type, false)).ToArray();
	}

	[Flags]
	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSaveInEditor = 4,
		NotEditable = 8,
		DontSaveInBuild = 16,
		DontUnloadUnusedAsset = 32,
		DontSave = 52,
		HideAndDontSave = 61
	}
}
