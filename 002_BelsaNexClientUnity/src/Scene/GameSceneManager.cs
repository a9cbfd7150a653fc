/*
 * Holds the single active scene and relays its awake and start events through its own two events,
 * so listeners subscribe once here rather than on each scene. Replacing the scene unhooks the old
 * one and clears the current activity before hooking the new one; passing null only unhooks and
 * clears. BasicScene calls SetScene before raising its awake event, so the relay also sees that
 * first awake.
 */
using BelsaNex.ClientUnity.Activity;
using UnityEngine;

namespace BelsaNex.ClientUnity.Scene
{
	public class GameSceneManager
	{
		private IScene scene;


        public event SceneEvent SceneAwakeEvent;
        public event SceneEvent SceneStartEvent;

		public GameSceneManager()
		{
		}

		public IScene GetScene()
		{
			return scene;
		}

		/// <summary>
		/// Sets the active scene. If a scene was active before, its events are detached and the
		/// current activity is cleared.
		/// </summary>
		/// <param name="scene"></param>
		public void SetScene(IScene scene)
		{
			if (this.scene != null)
			{
                this.scene.SceneAwakeEvent -= OnSceneAwake;
                this.scene.SceneStartEvent -= OnSceneStart;

				ActivityManager.GetActivityManager().ClearActivity();
			}

			this.scene = scene;
			if (this.scene != null)
			{
                this.scene.SceneAwakeEvent += OnSceneAwake;
                this.scene.SceneStartEvent += OnSceneStart;
			}
		}

        private void OnSceneAwake(IScene scene)
        {
            if (SceneAwakeEvent != null)
            {
                SceneAwakeEvent(scene);
            }
        }

        private void OnSceneStart(IScene scene)
        {
            if (SceneStartEvent != null)
            {
                SceneStartEvent(scene);
            }
        }
    }
}
