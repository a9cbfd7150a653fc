using System.Collections.Generic;

namespace BelsaNex.ClientUnity.Core
{
	/// <summary>
	/// The static access point to the game manager. A callback given to OnManagerInit before the
	/// manager is set runs when SetManager sets it, in the order given; after that, at once.
	/// </summary>
	public static class GameClient
	{
		private static IGameManager manager;
		private static readonly List<GameManagerInit> pendingInits = new List<GameManagerInit>();

		public static IGameManager GetManager()
		{
			return manager;
		}

		public static void SetManager(IGameManager gameManager)
		{
			manager = gameManager;
			if (gameManager == null)
			{
				return;
			}

			GameManagerInit[] inits;
			lock (pendingInits)
			{
				inits = pendingInits.ToArray();
				pendingInits.Clear();
			}

			foreach (GameManagerInit init in inits)
			{
				init(gameManager);
			}
		}

		public static void OnManagerInit(GameManagerInit init)
		{
			IGameManager current = manager;
			if (current != null)
			{
				init(current);
				return;
			}

			lock (pendingInits)
			{
				pendingInits.Add(init);
			}
		}
	}
}
