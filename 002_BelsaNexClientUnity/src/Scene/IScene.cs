/*
 * A scene that reports its SceneState and raises awake and start events.
 */
namespace BelsaNex.ClientUnity.Scene {
  public delegate void SceneEvent(IScene scene);

  public interface IScene {

    event SceneEvent SceneAwakeEvent;
    event SceneEvent SceneStartEvent;

    SceneState GetState();
  }
}
