// Part of the stand-in for the Unity engine: animators. No animation is played: an animator keeps its
// parameters and the state that code plays; its controller's clips are not loaded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class RuntimeAnimatorController : Object
	{
		/// <summary>
		/// Always empty here; Unity lists the controller's clips.
		/// </summary>
		public AnimationClip[] animationClips => new AnimationClip[0];
	}

	public sealed class AnimationClip : Object
	{
		public float length => 0f;
	}

	public struct AnimatorStateInfo
	{
		internal string m_Name;

		public int fullPathHash => Animator.StringToHash(m_Name ?? "");
		public float length => 0f;
		public bool IsName(string name) => name == m_Name;
		public bool IsTag(string tag) => false;
	}

	public sealed class Animator : Behaviour
	{
		readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
		readonly List<StateMachineBehaviour> m_Behaviours = new List<StateMachineBehaviour>();
		string m_State;
		int m_StateHash;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();
		public float speed { get; set; } = 1f;

		/// <summary>
		/// Uses string.GetHashCode, which .NET Core randomizes per process, so values differ
		/// between runs; Unity's hash is the same in every run.
		/// </summary>
		public static int StringToHash(string name) => name.GetHashCode();

		public void SetTrigger(string name) => m_Parameters[name] = true;
		public void ResetTrigger(string name) => m_Parameters.Remove(name);
		public void SetBool(string name, bool value) => m_Parameters[name] = value;
		public void SetInteger(string name, int value) => m_Parameters[name] = value;
		public int GetInteger(string name) => m_Parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
		public void SetFloat(string name, float value) => m_Parameters[name] = value;

		public void Play(string stateName) => Play(stateName, -1, 0f);
		public void Play(string stateName, int layer, float normalizedTime)
		{
			m_State = stateName;
			m_StateHash = StringToHash(stateName);
		}
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			if (stateNameHash != m_StateHash)
				m_State = null;
			m_StateHash = stateNameHash;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { m_Name = m_State };

		// the behaviours of the controller's states, as the controller asset would hold them
		public T GetBehaviour<T>() where T : StateMachineBehaviour
		{
			foreach (StateMachineBehaviour b in m_Behaviours)
				if (b is T found)
					return found;
			// Unity gives null when no state has a behaviour of type T; this stub creates one,
			// keeps it and returns it.
			T made = ScriptableObject.CreateInstance<T>();
			m_Behaviours.Add(made);
			return made;
		}
	}
}
