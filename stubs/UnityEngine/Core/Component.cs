// Part of the stand-in for the Unity engine: components (a part of a game object) and behaviours
// (components that can be enabled and disabled).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		GameObject m_GameObject;

		internal virtual void Attach(GameObject owner) { m_GameObject = owner; }

		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject?.transform;
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public override string name { get { return m_GameObject != null ? m_GameObject.name : base.name; } set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; } }

		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public Component GetComponent(string type) => m_GameObject.GetComponent(type);
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public Component[] GetComponents(Type type) => m_GameObject.GetComponents(type);
		public void GetComponents<T>(List<T> results) => m_GameObject.GetComponents(results);
		public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
		public Component GetComponentInChildren(Type type) => m_GameObject.GetComponentInChildren(type);
		public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
		public void GetComponentsInChildren<T>(List<T> result) => m_GameObject.GetComponentsInChildren(result);
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) => m_GameObject.GetComponentsInChildren(includeInactive, result);
		public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		internal bool m_Awoken;
		internal bool m_Started;
		// OnEnable has been sent and OnDisable not since
		internal bool m_IsEnabledLive;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				Engine.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled => m_Enabled && !m_Destroyed && gameObject != null && gameObject.activeInHierarchy;
	}
}
