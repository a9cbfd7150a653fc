// Part of the stand-in for the Unity engine: UnityEvent with runtime listeners, and the persistent
// listeners that a scene or prefab file holds (UnityEventTools adds them, as an editor script does).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		private readonly List<Delegate> m_Calls = new List<Delegate>();

		protected void AddCall(Delegate call)
		{
			if (call != null)
				m_Calls.Add(call);
		}

		protected void RemoveCall(Delegate call)
		{
			m_Calls.RemoveAll(c => c.Equals(call));
		}

		// Listeners added or removed while the event runs take effect from the next Invoke, as in Unity.
		protected Delegate[] Calls()
		{
			return m_Calls.ToArray();
		}

		public void RemoveAllListeners()
		{
			m_Calls.Clear();
		}
	}

	// a listener as the file holds it: its target object and method; Instantiate copies it, its target
	// the clone's own object where the target is in the copied tree
	[Serializable]
	internal class PersistentCall
	{
		[SerializeField] internal Object m_Target;
		[SerializeField] internal string m_MethodName;
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		// kept by RemoveAllListeners and called first, as in Unity
		[SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		public void AddListener(UnityAction call) { AddCall(call); }
		public void RemoveListener(UnityAction call) { RemoveCall(call); }

		internal void AddPersistentCall(Object target, string methodName) =>
			m_PersistentCalls.Add(new PersistentCall { m_Target = target, m_MethodName = methodName });

		public void Invoke()
		{
			foreach (PersistentCall call in m_PersistentCalls.ToArray())
				if (call.m_Target)
					((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), call.m_Target, call.m_MethodName))();
			foreach (Delegate call in Calls())
				((UnityAction)call)();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddCall(call); }

		public void Invoke(T0 arg0)
		{
			foreach (Delegate call in Calls())
				((UnityAction<T0>)call)(arg0);
		}
	}
}

namespace UnityEditor.Events
{
	public static class UnityEventTools
	{
		// the listener a scene or prefab file holds: call's target must be an object of the scene or prefab
		public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
		{
			if (!(call.Target is UnityEngine.Object target))
				throw new ArgumentException("Could not register callback " + call.Method.Name + ": its target is not a UnityEngine.Object");
			unityEvent.AddPersistentCall(target, call.Method.Name);
		}
	}
}
