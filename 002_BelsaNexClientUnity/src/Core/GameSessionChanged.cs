/*
 * Callback that receives the game session after it has changed.
 */
namespace BelsaNex.ClientUnity.Core {
  public delegate void GameSessionChanged(IGameSession session);
}
