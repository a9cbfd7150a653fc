using Assets.Scripts.UI.Debugging;
using BelsaNex.ClientUnity.Activity;
using Darkzone.Tests.Start;
using GameServerStandIn.Commands;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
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

		private static void Tap(Component panel, string button)
		{
			panel.transform.Find(button).GetComponent<Button>().onClick.Invoke();
		}

		private static int Lines(Text text)
		{
			return string.IsNullOrEmpty(text.text) ? 0 : text.text.Split('\n').Length;
		}

		/// <summary>
		/// A packet from the server: the notification of a building's upgrade.
		/// </summary>
		private void ServerSends()
		{
			JsonData values = new JsonData();
			values["source"] = "structure_levelup";
			values["subtype"] = "barracks";
			values["uid"] = 2002;
			values["level"] = 4;
			NotificationCommands.Send(game.Server.State, "progress", values);
		}

		/// <summary>
		/// From the launcher's button: the realm panel shows over the game; the connection panel sends a network
		/// report; the network history shows the session's packets and follows the ones that come, also after it
		/// is cleared; with one session there is none to go back to; paused, it offers to record.
		/// </summary>
		[Fact]
		public void TheDebugMenuOpensTheConnectionAndNetworkHistoryPanels()
		{
			Object.FindObjectOfType<DebugMenuLauncher>().GetComponent<Button>().onClick.Invoke();
			DebugMenu menu = Assert.IsType<DebugMenu>(GameStart.ShownPanel());
			Tap(menu, "Realm");
			Assert.NotNull(Object.FindObjectOfType<RealmDebugPanel>());

			Tap(menu, "Connection");
			Tap(Assert.IsType<ConnectionDebug>(GameStart.ShownPanel()), "Kick");
			game.RunUntil(() => false, 0.5);
			ActivityManager.Back();
			Assert.Same(menu, GameStart.ShownPanel());

			Tap(menu, "Network History");
			NetworkPanelDebug history = Assert.IsType<NetworkPanelDebug>(GameStart.ShownPanel());
			Assert.Equal("Current Session", history.currentNetworkSessionText.text);
			Assert.Contains("state", history.networkHistoryText.text);
			Assert.Equal("Pause", history.pauseButtonText.text);
			int shown = Lines(history.networkHistoryText);
			ServerSends();
			Assert.True(game.RunUntil(() => Lines(history.networkHistoryText) > shown));

			Tap(history, "Clear");
			Assert.Equal(0, Lines(history.networkHistoryText));
			ServerSends();
			Assert.True(game.RunUntil(() => Lines(history.networkHistoryText) > 0));

			// The only session: back goes nowhere.
			history.backArrow.onClick.Invoke();
			Assert.Equal("Current Session", history.currentNetworkSessionText.text);
			history.pauseButtonText.GetComponent<Button>().onClick.Invoke();
			Assert.Equal("Record", history.pauseButtonText.text);
		}
	}
}
