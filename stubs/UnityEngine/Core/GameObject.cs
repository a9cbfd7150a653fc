// Part of the stand-in for the Unity engine: the game object, a named holder of components in the
// transform hierarchy, with its own active state.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_DontDestroyOnLoad;
		// an asset (prefab placeholder): outside the scene, no messages; its clones are in the scene
		internal bool m_IsAsset;
		// a blank stand-in of a prefab or object the scene would hold: a component asked of it (or of
		// a clone of it) that it lacks is added, as the real prefab would have had it
		internal bool m_Placeholder;
		// true while the object is being built (wiring, cloning): no messages until it is done
		internal bool m_Building;
		// part of a clone of a placeholder prefab: wired as a prefab, which holds no scene objects
		internal bool m_Clone;
		internal string m_Scene;
		readonly Transform m_Transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, Type.EmptyTypes) { }
		public GameObject(string name, params Type[] components)
		{
			base.name = name;
			m_Transform = new RectTransform();
			m_Transform.Attach(this);
			m_Components.Add(m_Transform);
			Engine.Register(this);
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform => m_Transform;
		public GameObject gameObject => this;
		public bool activeSelf => m_ActiveSelf;
		public bool activeInHierarchy => !m_Destroyed && !m_IsAsset && !m_Building && m_ActiveSelf
			&& (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy);
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Scene scene { get { GameObject r = m_Transform.root.gameObject; return new Scene(r.m_DontDestroyOnLoad ? "DontDestroyOnLoad" : r.m_Scene); } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed)
				return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			if (was != activeInHierarchy)
				Engine.ActiveChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type componentType) => Engine.AddComponent(this, componentType, false);

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed)
					return c;
			return Engine.AddPlaceholderComponent(this, type);
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
				if (c.GetType().Name == type && !c.m_Destroyed)
					return c;
			return null;
		}

		public T[] GetComponents<T>() => new List<T>(Engine.Components<T>(this, false, false)).ToArray();
		public Component[] GetComponents(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed)
					found.Add(c);
			return found.ToArray();
		}
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			foreach (T c in Engine.Components<T>(this, true, includeInactive))
				return c;
			return (T)(object)Engine.AddPlaceholderComponent(this, typeof(T));
		}
		public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			foreach (Component c in Engine.Components<Component>(this, true, includeInactive))
				if (type.IsInstanceOfType(c))
					return c;
			return Engine.AddPlaceholderComponent(this, type);
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => new List<T>(Engine.Components<T>(this, true, includeInactive)).ToArray();
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { result.Clear(); result.AddRange(GetComponentsInChildren<T>(includeInactive)); }
		public void GetComponentsInChildren<T>(List<T> result) => GetComponentsInChildren(false, result);

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy || t == m_Transform)
					foreach (Component c in t.gameObject.m_Components)
						if (c is T found && !c.m_Destroyed)
							return found;
			return default;
		}

		public static GameObject Find(string name) => Engine.Find(name);
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeInHierarchy && go.tag == tag)
					found.Add(go);
			return found.ToArray();
		}
	}
}
