using System.Linq;
using Darkzone.Tests.Start;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.Alliance
{
	/// <summary>
	/// An alliance's invite reaches the player as a social notification; declining it from the
	/// notifications screen takes the invite back on the server, and the alliance's join screen no longer
	/// counts the player as invited.
	/// </summary>
	public class AllianceInviteTests : IClassFixture<GameStartFixture>
	{
		private readonly GameStartFixture game;

		public AllianceInviteTests(GameStartFixture game)
		{
			this.game = game;
		}

		[Fact]
		public void DecliningAnInvite_FromTheNotifications()
		{
			UIController controller = UIController.GetUIController();
			AllianceHud.AllianceButton().onClick.Invoke();
			Assert.True(game.RunUntil(() => game.Player.GetNotifications().Any(n => n.Subtype == "social")));
			AllianceHud.AllianceButton().onClick.Invoke();

			// The card asks for the alliance the first time it shows; shown again, it may be answered.
			NotificationsPanel notifications = controller.mainHudPanel.notificationsPanel;
			Button notificationsButton = controller.mainHudPanel.GetCurrentHUD().notificationsHUDPanel.GetComponents<Button>().Single();
			notificationsButton.onClick.Invoke();
			ComponentPanelInviteNotification invite = null;
			Assert.True(game.RunUntil(() => (invite = Invite(notifications)) != null && game.Session.GetAllianceSystemCache().GetContainer(502).GetCachedAllianceWithoutLookup() != null));
			notifications.closeButton.onClick.Invoke();
			notificationsButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => (invite = Invite(notifications)) != null && invite.declineButton.interactable));
			Assert.Equal(502, invite.Notification.allianceUid);
			invite.declineButton.onClick.Invoke();

			Assert.True(game.RunUntil(() => Server("/alliance/lookup", "lookup_uid=502").Contains("\"_invited\":false")));
			Assert.False(invite.joinButton.interactable);

			// Joining the invite-only alliance once declined is refused.
			invite.joinButton.onClick.Invoke();
			game.RunUntil(() => game.Player.HasAlliance(), 2);
			Assert.False(game.Player.HasAlliance());
		}

		private static ComponentPanelInviteNotification Invite(NotificationsPanel notifications)
		{
			return notifications.scrollView.GetComponentsInChildren<ComponentPanelInviteNotification>().FirstOrDefault();
		}

		private string Server(string command, string parameters)
		{
			lock (game.Server.State.Lock)
				return game.Server.Commands.Execute(game.Server.State, 0, command, new GameServerStandIn.FormParams(parameters));
		}
	}
}
