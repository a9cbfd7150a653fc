// Part of the stand-in for the Unity engine: coroutines and the instructions they yield; the
// stand-in's player loop (Engine) steps them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Root;
		internal readonly string m_MethodName;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal int m_WaitFrame;
		internal bool m_WaitEndOfFrame;
		internal double m_ResumeAt;
		internal bool m_Done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_Owner = owner;
			m_Root = routine;
			m_MethodName = methodName;
			m_Stack.Push(routine);
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float m_Seconds;
		double m_Until = -1;
		public WaitForSecondsRealtime(float time) { m_Seconds = time; }
		public override bool keepWaiting
		{
			get
			{
				if (m_Until < 0)
					m_Until = Engine.RealTime + m_Seconds;
				return Engine.RealTime < m_Until;
			}
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting => !m_Predicate();
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting => m_Predicate();
	}

	// an operation that finishes later (a scene load, a resource load, a web request); its
	// completed event is raised by the player loop once it is done
	public class AsyncOperation : YieldInstruction
	{
		volatile bool m_IsDone;
		event Action<AsyncOperation> m_Completed;
		bool m_Raised;

		internal AsyncOperation() { Engine.Watch(this); }

		public virtual bool isDone => m_IsDone;
		/// <summary>
		/// Jumps from 0 to 1 here; Unity reports progress in between, and a scene load held back by
		/// allowSceneActivation stops at 0.9.
		/// </summary>
		public virtual float progress => isDone ? 1f : 0f;
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;

		public event Action<AsyncOperation> completed
		{
			add { if (m_Raised) value(this); else m_Completed += value; }
			remove { m_Completed -= value; }
		}

		internal void SetDone() { m_IsDone = true; }

		internal void RaiseCompleted()
		{
			if (m_Raised)
				return;
			m_Raised = true;
			Action<AsyncOperation> handlers = m_Completed;
			m_Completed = null;
			handlers?.Invoke(this);
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_Asset;
		public Object asset => m_Asset;
	}
}
