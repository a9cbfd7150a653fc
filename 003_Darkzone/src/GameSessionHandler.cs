using BelsaNex.ClientUnity.Core;

/// <summary>
/// Makes the game's sessions for the game manager.
/// </summary>
public class GameSessionHandler : IGameSessionHandler
{
	public IGameSession CreateGameSession()
	{
		return new GameSession(GameManager.Instance);
	}
}
