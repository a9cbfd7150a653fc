// Part of the stand-in for the Unity engine: UnityEvent with runtime listeners and the persistent ones that a
// scene or prefab file holds (an object's method, set as the editor does through UnityEventTools).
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
		// serialized: a prefab's clone gets them with its own objects as targets
		[SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		// a call with the event's own arguments, or with none whatever the event passes (the editor's void mode)
		internal void AddPersistentCall(Delegate call, PersistentListenerMode mode = PersistentListenerMode.EventDefined) =>
			m_PersistentCalls.Add(new PersistentCall { m_Target = (Object)call.Target, m_MethodName = call.Method.Name, m_Mode = mode });

		// a call with the int argument that the file holds (the editor's int mode), whatever the event passes
		internal void AddPersistentCall(UnityAction<int> call, int argument) =>
			m_PersistentCalls.Add(new PersistentCall { m_Target = (Object)call.Target, m_MethodName = call.Method.Name,
				m_Mode = PersistentListenerMode.Int, m_IntArgument = argument });

		public int GetPersistentEventCount() => m_PersistentCalls.Count;

		protected void AddCall(Delegate call)
		{
			if (call != null)
				m_Calls.Add(call);
		}

		protected void RemoveCall(Delegate call)
		{
			m_Calls.RemoveAll(c => c.Equals(call));
		}

		// The persistent listeners, then the runtime ones. Listeners added or removed while the event runs
		// take effect from the next Invoke, as in Unity.
		protected Delegate[] Calls(Type action)
		{
			List<Delegate> calls = new List<Delegate>();
			foreach (PersistentCall call in m_PersistentCalls)
				if (call.m_Target)
					calls.Add(call.m_Mode == PersistentListenerMode.Int ? IntCall(call) : Delegate.CreateDelegate(
						call.m_Mode == PersistentListenerMode.Void ? typeof(UnityAction) : action, call.m_Target, call.m_MethodName));
			calls.AddRange(m_Calls);
			return calls.ToArray();
		}

		static UnityAction IntCall(PersistentCall call)
		{
			UnityAction<int> method = (UnityAction<int>)Delegate.CreateDelegate(typeof(UnityAction<int>), call.m_Target, call.m_MethodName);
			int argument = call.m_IntArgument;
			return () => method(argument);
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
			foreach (Delegate call in Calls(typeof(UnityAction)))
				((UnityAction)call)();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddCall(call); }

		public void Invoke(T0 arg0)
		{
			foreach (Delegate call in Calls(typeof(UnityAction<T0>)))
				if (call is UnityAction fixedCall)
					fixedCall();
				else
					((UnityAction<T0>)call)(arg0);
		}
	}

	public enum PersistentListenerMode
	{
		EventDefined,
		Void,
		Int
	}

	[Serializable]
	internal class PersistentCall
	{
		[SerializeField] internal Object m_Target;
		[SerializeField] internal string m_MethodName;
		[SerializeField] internal PersistentListenerMode m_Mode;
		[SerializeField] internal int m_IntArgument;
	}
}

namespace UnityEditor.Events
{
	// The editor's way to wire a listener into a scene or prefab file: the program's start stands in for it.
	public static class UnityEventTools
	{
		public static void AddPersistentListener(UnityEngine.Events.UnityEvent unityEvent, UnityEngine.Events.UnityAction call) =>
			unityEvent.AddPersistentCall(call);

		public static void AddIntPersistentListener(UnityEngine.Events.UnityEventBase unityEvent, UnityEngine.Events.UnityAction<int> call, int argument) =>
			unityEvent.AddPersistentCall(call, argument);

		public static void AddVoidPersistentListener(UnityEngine.Events.UnityEventBase unityEvent, UnityEngine.Events.UnityAction call) =>
			unityEvent.AddPersistentCall(call, UnityEngine.Events.PersistentListenerMode.Void);
	}
}
