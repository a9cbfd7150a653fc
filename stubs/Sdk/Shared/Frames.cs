// Part of the SDK stand-ins: the hidden object that steps them with the engine stand-in's player loop,
// as the SDKs' own hidden objects do. Created on first use and kept across scene loads; answers posted
// to it run on the next frame, and each frame it steps the tweens.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sdk
{
	internal static class Frames
	{
		private sealed class Runner : MonoBehaviour
		{
			private void Update()
			{
				Action[] due;
				lock (posted)
				{
					due = posted.ToArray();
					posted.Clear();
				}
				foreach (Action action in due)
				{
					action();
				}
				DG.Tweening.TweenManager.Update(Time.deltaTime, Time.unscaledDeltaTime);
			}

			/// <summary>The host's shutdown destroys every object: what was pending goes with it.</summary>
			private void OnDestroy()
			{
				if (runner == this)
				{
					runner = null;
					lock (posted)
					{
						posted.Clear();
					}
					DG.Tweening.TweenManager.Clear();
				}
			}
		}

		private static readonly List<Action> posted = new List<Action>();
		private static Runner runner;

		/// <summary>The hidden behaviour, for coroutines of the stand-ins.</summary>
		public static MonoBehaviour Behaviour
		{
			get
			{
				if (runner == null)
				{
					var go = new GameObject("[SDK stand-ins]");
					UnityEngine.Object.DontDestroyOnLoad(go);
					runner = go.AddComponent<Runner>();
				}
				return runner;
			}
		}

		/// <summary>Runs the action on the next frame.</summary>
		public static void Post(Action action)
		{
			MonoBehaviour ensure = Behaviour;
			lock (posted)
			{
				posted.Add(action);
			}
		}
	}
}
