using System.Linq;
using Darkzone.Tests.Start;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.Account
{
	/// <summary>
	/// The outside services the player reaches: the rewarded video and the support desk.
	/// </summary>
	public class ServicesTests : IClassFixture<GameStartFixture>
	{
		private readonly GameStartFixture game;

		public ServicesTests(GameStartFixture game)
		{
			this.game = game;
		}

		/// <summary>
		/// The message of the notification box shown, closed with its first button.
		/// </summary>
		private string TakeBox()
		{
			MeltaTro.UI.NotificationBox box = null;
			Assert.True(game.RunUntil(() => (box = GameStart.ShownPanel() as MeltaTro.UI.NotificationBox) != null, 5));
			string message = box.GetComponentsInChildren<Text>(true)[1].text;
			box.buttonPanel.GetComponentsInChildren<Button>()[0].onClick.Invoke();
			return message;
		}

		/// <summary>
		/// The HUD's video reward: hidden while the ads service has no video; tapped anyway, the video
		/// fails to show, nothing is watched and the game's sound comes back.
		/// </summary>
		[Fact]
		public void ARewardedVideoThatIsNotWatchedGivesTheSoundBack()
		{
			VideoRewardHUDPanel videoReward = UnityEngine.Object.FindObjectOfType<VideoRewardHUDPanel>();
			Assert.False(videoReward.videoReward.activeSelf);

			videoReward.videoReward.GetComponent<Button>().onClick.Invoke();
			Host.Frame();
			Assert.False(game.Player.Controller.isVideoShowing);
			Assert.Equal(0.5f, SoundManager.instance.Volume);
			float volume;
			Assert.True(SoundManager.instance.audioMixer.GetFloat("uiSfxVolume", out volume));
			Assert.Equal(0f, volume);
		}

		/// <summary>
		/// Contact support from the HUD's settings: an address that isn't one is refused with a box; a ticket
		/// with an address and a message reaches the support service, which the box confirms.
		/// </summary>
		[Fact]
		public void ASupportTicketIsSent()
		{
			SettingsPanel settings = AccountTests.OpenSettings();
			settings.generalTab.GetButton().onClick.Invoke();
			AccountTests.Tap(settings.generalPanel, "Contact Support");
			SupportPanel support = settings.supportPanel;
			Assert.True(game.RunUntil(() => support.isActiveAndEnabled));
			support.emailInput.text = "commander";
			support.messageInput.text = "My march is stuck";
			support.submitButton.onClick.Invoke();
			Assert.Equal("Please check the email address is valid and try again.", TakeBox());

			support.emailInput.text = "commander@example.com";
			support.submitButton.onClick.Invoke();
			Assert.Equal("Support message has been sent! We'll reply to you via email.", TakeBox());
			lock (game.Server.State.SupportTickets)
			{
				GameServerStandIn.FormParams ticket = game.Server.State.SupportTickets.Single();
				Assert.Equal("My march is stuck", ticket.Get("info"));
				Assert.Equal(game.Player.UniqueId.ToString(), ticket.Get("player_id"));
			}
			Assert.True(game.RunUntil(() => !support.isActiveAndEnabled));
		}
	}
}
