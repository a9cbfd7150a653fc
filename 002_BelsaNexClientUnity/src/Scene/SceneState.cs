/*
 * The top-level scene phases: intro, loading and game.
 */
namespace BelsaNex.ClientUnity.Scene {
  public enum SceneState {
    Intro,
    Loading,
    Game,
  }
}
