using Assets.Scripts.UI.Debugging;
using Darkzone.Tests.Start;
using UnityEngine.StandIn;
using Xunit;

namespace Darkzone.Tests.Common
{
	/// <summary>
	/// The debug menu of a developer's build: its launcher in the scene (which starts the network recorder)
	/// and the menu's buttons opening its panels.
	/// </summary>
	public class DebugMenuTests : IClassFixture<GameStartFixture>
	{
		private readonly GameStartFixture game;

		public DebugMenuTests(GameStartFixture game)
		{
			this.game = game;
		}

		[Fact]
		public void TheDebugMenuOpensTheConnectionAndNetworkHistoryPanels()
		{
			DebugMenuLauncher launcher = Host.CreateSceneObject("DebugMenuLauncher", typeof(DebugMenuLauncher)).GetComponent<DebugMenuLauncher>();
			launcher.ShowDebugMenu();
			DebugMenu menu = Assert.IsType<DebugMenu>(GameStart.ShownPanel());

			menu.OpenConnectionDebugPanel();
			ConnectionDebug connection = Assert.IsType<ConnectionDebug>(GameStart.ShownPanel());
			connection.OnKick();
			game.RunUntil(() => false, 0.5);

			menu.OpenNetworkHistoryPanel();
			NetworkPanelDebug history = Assert.IsType<NetworkPanelDebug>(GameStart.ShownPanel());
			Assert.Equal("Current Session", history.currentNetworkSessionText.text);
			Assert.Contains("state", history.networkHistoryText.text);
			Assert.Equal("Pause", history.pauseButtonText.text);

			// The only session: back goes nowhere.
			history.Back();
			Assert.Equal("Current Session", history.currentNetworkSessionText.text);
			history.Pause();
			Assert.Equal("Record", history.pauseButtonText.text);
		}
	}
}
