// Part of the stand-in for the Unity engine: UnityEvent with runtime listeners only (no persistent ones).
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
