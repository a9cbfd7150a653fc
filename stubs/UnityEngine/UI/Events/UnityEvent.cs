// Part of the stand-in for the Unity engine: UnityEvent with runtime listeners, and the persistent ones that a
// scene or prefab file holds (UnityEventTools.AddPersistentListener, as the editor wires them).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		private readonly List<Delegate> m_Calls = new List<Delegate>();
		// serialized: a clone of a prefab calls its own copy of the target
		[SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		internal void AddPersistentCall(Object target, string methodName)
		{
			m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
		}

		protected void AddCall(Delegate call)
		{
			if (call != null)
				m_Calls.Add(call);
		}

		protected void RemoveCall(Delegate call)
		{
			m_Calls.RemoveAll(c => c.Equals(call));
		}

		// Listeners added or removed while the event runs take effect from the next Invoke, as in Unity; the
		// persistent ones (of a UnityEvent) come first.
		protected Delegate[] Calls()
		{
			List<Delegate> calls = m_PersistentCalls.FindAll(call => call.target).ConvertAll(call => Delegate.CreateDelegate(typeof(UnityAction), call.target, call.methodName));
			calls.AddRange(m_Calls);
			return calls.ToArray();
		}

		public void RemoveAllListeners()
		{
			m_Calls.Clear();
		}
	}

	[Serializable]
	internal class PersistentCall
	{
		public Object target;
		public string methodName;
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddCall(call); }
		public void RemoveListener(UnityAction call) { RemoveCall(call); }

		public void Invoke()
		{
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
		public static void AddPersistentListener(UnityEngine.Events.UnityEvent unityEvent, UnityEngine.Events.UnityAction call)
		{
			unityEvent.AddPersistentCall(call.Target as UnityEngine.Object, call.Method.Name);
		}
	}
}
