/*
 * A MonoBehaviour base for scenes. In Awake it waits for the game manager through
 * GameClient.OnManagerInit, then registers itself with the scene manager, raises SceneAwakeEvent
 * and calls SceneAwake, in that order. Start raises SceneStartEvent and then calls SceneStart,
 * without waiting for that callback. OnDestroy calls SceneDestroy.
 */
using BelsaNex.ClientUnity.Core;
using UnityEngine;

namespace BelsaNex.ClientUnity.Scene
{
    public abstract class BasicScene : MonoBehaviour, IScene
    {
        public event SceneEvent SceneAwakeEvent;
        public event SceneEvent SceneStartEvent;

        public abstract Canvas GetCanvas();

        public abstract SceneState GetState();

        protected abstract void SceneAwake();
        protected abstract void SceneStart();
        protected abstract void SceneDestroy();

        public virtual void Awake()
        {
            GameClient.OnManagerInit(new GameManagerInit(gameManager =>
                {
                    gameManager.GetSceneManager().SetScene(this);
                    FireAwakeEvent();
                    SceneAwake();
                }));
        }

        public void Start()
        {
            FireStartEvent();
            SceneStart();
        }
        public void OnDestroy()
        {
            SceneDestroy();
        }

        protected void FireAwakeEvent()
        {
            if (SceneAwakeEvent != null)
                SceneAwakeEvent(this);
        }

        protected void FireStartEvent()
        {
            if (SceneStartEvent != null)
                SceneStartEvent(this);
        }
    }
}
