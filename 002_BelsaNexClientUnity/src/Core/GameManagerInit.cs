/*
 * Callback that receives the game manager once it has been initialised.
 */
namespace BelsaNex.ClientUnity.Core {
  public delegate void GameManagerInit(IGameManager gameManager);
}
