/*
 * Base Unity scene that registers itself with the game manager's scene helper once the manager is
 * initialized, raises awake and start events, then passes each lifecycle stage to subclass hooks.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Scene;

namespace Darkzone.Game.Scene
{
    public abstract class AbstractScene : MonoBehaviour, IScene
    {
        public event SceneEvent SceneAwakeEvent;
        public event SceneEvent SceneStartEvent;

        public Canvas uiCanvas;
        public ResourceManager resourceManager;

        /// <summary>
        /// Registration, SceneAwakeEvent and SceneAwake all run inside the callback handed to
        /// GameClient.OnManagerInit, not directly in Unity's Awake.
        /// </summary>
        public void Awake()
        {
            GameClient.OnManagerInit((IGameManager gameManager) =>
            {
                GameManager.GetSceneManagerHelper().SetScene(this);
                // An event with no subscribers is null, so it is checked before being raised.
                if (SceneAwakeEvent != null)
                {
                    SceneAwakeEvent(this);
                }
                SceneAwake();
            });
        }

        /// <summary>
        /// SceneStartEvent fires before the subclass's SceneStart runs.
        /// </summary>
        public void Start()
        {
            if (SceneStartEvent != null)
            {
                SceneStartEvent(this);
            }
            SceneStart();
        }

        public void OnDestroy()
        {
            SceneDestroy();
        }


        public ResourceManager GetResourceManager()
        {
            return resourceManager;
        }

        public Canvas GetUiCanvas()
        {
            return uiCanvas;
        }

        protected abstract void SceneAwake();
        protected abstract void SceneStart();
        protected abstract void SceneDestroy();
        public abstract SceneState GetState();
    }
}
