// Part of the stand-in for the Unity engine: the host API, the part of Unity's native side that a
// program outside the engine (the example, the tests) drives: scene roots, the frame loop, quit.
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
	public static class Host
	{
		static volatile bool s_QuitRequested;

		// a root object of the active scene as Unity makes it from the scene file: its components added
		// in order, unset serialized fields wired as a prefab would have them (bounded), Awake+OnEnable
		// at once, Start before its first Update
		public static GameObject CreateSceneObject(string name, params Type[] components) => Engine.CreateSceneObject(name, components);

		// SceneManager.LoadScene(name)/LoadSceneAsync(name) makes these root behaviours, the same way
		public static void RegisterScene(string sceneName, params Type[] rootComponents) => SceneManager.Register(sceneName, rootComponents, null);

		// the same, with the scene's data: sceneData runs on each root object once all the scene's roots
		// are built and wired, before any of its objects wakes (as Unity reads a scene file before Awake);
		// scene objects that it makes with CreateSceneObject wake with the scene
		public static void RegisterScene(string sceneName, Action<GameObject> sceneData, params Type[] rootComponents) =>
			SceneManager.Register(sceneName, rootComponents, sceneData);

		// one player-loop frame: Start of new behaviours, Update, Invoke timers, coroutines, LateUpdate,
		// end-of-frame, then pending Destroy
		public static void Frame() => Engine.Frame();

		// runs frames (sleeping frameMillis between them) until done(), Application.Quit() or the
		// timeout; true if done
		public static bool RunUntil(Func<bool> done, double timeoutSeconds, int frameMillis = 10)
		{
			Stopwatch clock = Stopwatch.StartNew();
			while (true)
			{
				if (done())
					return true;
				if (s_QuitRequested || clock.Elapsed.TotalSeconds >= timeoutSeconds)
					return false;
				Frame();
				if (frameMillis > 0)
					Thread.Sleep(frameMillis);
			}
		}

		// the player leaving or coming back to the game (OnApplicationPause), its window losing or
		// gaining the focus (OnApplicationFocus), sent to the behaviours of active objects
		public static void ApplicationPause(bool paused) => Engine.Broadcast("OnApplicationPause", paused);
		public static void ApplicationFocus(bool focused) => Engine.Broadcast("OnApplicationFocus", focused);

		public static bool QuitRequested => s_QuitRequested;
		internal static void RequestQuit() { s_QuitRequested = true; }

		// OnApplicationQuit, then OnDisable/OnDestroy to all objects; clears all state so that a next
		// start in the same process begins clean
		public static void Shutdown()
		{
			Engine.Quit();
			SceneManager.Reset();
			PlayerPrefs.Reset();
			Placeholders.Reset();
			Caching.Reset();
			s_QuitRequested = false;
		}
	}
}
