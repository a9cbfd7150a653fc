/*
 * Factory that builds a new game session.
 */
namespace BelsaNex.ClientUnity.Core {
  public interface IGameSessionHandler {
    IGameSession CreateGameSession();
  }
}
