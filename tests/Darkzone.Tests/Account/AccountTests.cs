using System.Linq;
using BelsaNex.ClientUnity.Activity;
using Darkzone.Tests.Start;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.Account
{
	public class AccountTests : IClassFixture<GameStartFixture>
	{
		private readonly GameStartFixture game;

		public AccountTests(GameStartFixture game)
		{
			this.game = game;
		}

		private static MainHUDPanel Hud { get { return UIController.GetUIController().mainHudPanel; } }

		private string ServerString(string key)
		{
			lock (game.Server.State.Lock)
				return game.Server.State.Player.Keys.Contains(key) ? game.Server.State.Player[key].ToString() : null;
		}

		/// <summary>
		/// The settings, opened with the HUD's settings button.
		/// </summary>
		internal static SettingsPanel OpenSettings()
		{
			SettingsPanel settings = Hud.settingsPanel;
			if (!settings.isActiveAndEnabled)
				Hud.GetCurrentHUD().settingsHUDPanel.GetComponent<Button>().onClick.Invoke();
			Host.Frame();
			return settings;
		}

		internal static void Tap(GameObject panel, string button)
		{
			panel.transform.Find(button).GetComponent<Button>().onClick.Invoke();
		}

		private static void EndEdit(InputField field, string text)
		{
			field.text = text;
			field.onEndEdit.Invoke(text);
		}

		/// <summary>
		/// From the HUD's settings: a name too short, then a name another player holds, are refused before the
		/// rename item is bought; a free one is bought and used, on the server and in the game; the profile
		/// shows the new name.
		/// </summary>
		[Fact]
		public void TheProfileShowsThePlayerWhoIsRenamedWithAFreeName()
		{
			SettingsPanel settings = OpenSettings();
			Tap(settings.accountPanel, "Rename");
			Host.Frame();
			PlayerRenamePanel rename = Hud.playerRenamePanel;
			Assert.Equal("Rename Commander", rename.panelHeaderText.text);
			long shards = game.Player.CurrencySet.Quantity(CurrencyType.Shards);

			EndEdit(rename.playerNameInput, "Ox");
			rename.renamePanel.buyItemRenameButton.onClick.Invoke();
			Assert.True(rename.invalidNameLitePanel.gameObject.activeSelf);
			Assert.Equal(0, game.Player.Inventory.Quantity("player_rename"));
			Assert.Equal(shards, game.Player.CurrencySet.Quantity(CurrencyType.Shards));

			EndEdit(rename.playerNameInput, "raider");
			Assert.True(game.RunUntil(() => !rename.playerNameInput.IsUnique()));
			rename.renamePanel.buyItemRenameButton.onClick.Invoke();
			Assert.True(rename.uniqueNameLitePanel.gameObject.activeSelf);
			Assert.Equal(0, game.Player.Inventory.Quantity("player_rename"));

			EndEdit(rename.playerNameInput, "Warlord");
			Assert.True(game.RunUntil(() => rename.playerNameInput.IsUnique()));
			rename.renamePanel.buyItemRenameButton.onClick.Invoke();
			Assert.Equal(1, game.Player.Inventory.Quantity("player_rename"));
			Assert.Equal(shards - 50, game.Player.CurrencySet.Quantity(CurrencyType.Shards));
			rename.renamePanel.useItemRenameButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => game.Player.Name == "Warlord"));
			Assert.Equal("Warlord", ServerString("name"));
			Assert.Equal(0, game.Player.Inventory.Quantity("player_rename"));
			Assert.True(game.RunUntil(() => !rename.gameObject.activeInHierarchy));

			Tap(settings.accountPanel, "Profile");
			Host.Frame();
			PlayerProfileCompact profile = UIController.GetUIController().playerProfileCompact;
			Assert.Equal("Warlord", profile.playerNameHeaderText.text);
			Assert.True(game.RunUntil(() => !profile.heroAvatarSpinner.gameObject.activeSelf));
			Assert.EndsWith(">1</color>", profile.hqLabel.text);
			ActivityManager.Back();
		}

		/// <summary>
		/// The account tab's link components of the type that are left.
		/// </summary>
		private static T[] Links<T>(SettingsPanel settings) where T : Component
		{
			return settings.accountPanel.GetComponentsInChildren<T>(true);
		}

		/// <summary>
		/// The message of the notification box shown last (null when none), closed with its first button.
		/// </summary>
		private string TakeBox()
		{
			MeltaTro.UI.NotificationBox box = null;
			if (!game.RunUntil(() => (box = ActivityManager.GetActivityManager().GetActivity()?.GetCurrentPanel() as MeltaTro.UI.NotificationBox) != null, 3))
				return null;
			string message = box.GetComponentsInChildren<Text>(true)[1].text;
			box.buttonPanel.GetComponentsInChildren<Button>()[0].onClick.Invoke();
			return message;
		}

		private static void SignIn(string localUser)
		{
			System.Environment.SetEnvironmentVariable("SDK_LOCAL_USER", localUser);
		}

		/// <summary>
		/// The account tab's link components: Facebook and Google Play linked and unlinked through their
		/// sign-in services (the link reaching the analytics service), a refused sign-in links nothing; Game
		/// Center is hidden, and the Steam, Amazon and desktop components take themselves away on this platform.
		/// </summary>
		[Fact]
		public void AccountsAreLinkedAndUnlinkedThroughTheSignInServices()
		{
			SettingsPanel settings = OpenSettings();
			FacebookMobileLinkAccountComponent facebook = Links<FacebookMobileLinkAccountComponent>(settings).Single();
			Assert.Equal("Log in to connect your account", facebook.stateText.text);
			SignIn("fb-7:Commander");
			facebook.linkButton.onClick.Invoke();
			Assert.Equal("Your game account is now connected to Facebook!", TakeBox());
			Assert.Equal("fb-7", game.Player.FacebookId);
			Assert.Equal("fb-7", ServerString("facebook_id"));
			Assert.Equal("Logged in", facebook.stateText.text);
			Assert.Contains(GameAnalyticsSDK.GameAnalytics.Events, e => e.EventId == "account_linked:Facebook");
			facebook.connectedButton.onClick.Invoke();
			Assert.Equal("Your game account has now been disconnected from Facebook!", TakeBox());
			Assert.Null(game.Player.FacebookId);
			Assert.Null(ServerString("facebook_id"));

			// a sign-in that the service refuses links nothing
			GooglePlayMobileLinkAccountComponent google = Links<GooglePlayMobileLinkAccountComponent>(settings).Single();
			SignIn(null);
			google.linkButton.onClick.Invoke();
			Assert.Equal("Google Sign-In failed. Please try again.", TakeBox());
			Assert.True(google.linkButton.interactable);
			SignIn("gp-7:Commander");
			google.linkButton.onClick.Invoke();
			Assert.Equal("Your game account is now connected to Google Play!", TakeBox());
			Assert.Equal("gp-7", ServerString("googleplay_id"));
			google.connectedButton.onClick.Invoke();
			Assert.Equal("Your game account has now been disconnected from Google Play!", TakeBox());
			Assert.Null(game.Player.GooglePlayId);

			Assert.False(Links<GameCenterLinkAccountComponent>(settings).Single().gameObject.activeSelf);
			Assert.Empty(Links<SteamLinkAccountComponent>(settings));
			Assert.Empty(Links<LoginWithAmazonLinkAccountComponent>(settings));
			Assert.Empty(Links<FacebookStandaloneLinkAccountComponent>(settings));
			Assert.Empty(Links<GooglePlayStandaloneLinkAccountComponent>(settings));
			SignIn(null);
		}

		/// <summary>
		/// A Facebook account that another player holds: the server answers with that player and a code;
		/// the player keeps the current game, and the code moves the account to them (then unlinked).
		/// </summary>
		[Fact]
		public void AnAccountThatAnotherPlayerHoldsIsMovedWithItsCode()
		{
			SettingsPanel settings = OpenSettings();
			FacebookMobileLinkAccountComponent facebook = Links<FacebookMobileLinkAccountComponent>(settings).Single();
			SwitchAccountPanel switchPanel = Hud.switchAccountPanel;
			SignIn("fb-nomad:Nomad");
			facebook.linkButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => switchPanel.isActiveAndEnabled));
			Assert.Equal("Nomad", switchPanel.linkedPlayerNameText.text);
			Assert.Equal(game.Player.Name, switchPanel.currentPlayerNameText.text);
			Assert.Null(game.Player.FacebookId);

			switchPanel.currentSelected.isOn = true;
			switchPanel.socialSelected.isOn = false;
			switchPanel.useButton.onClick.Invoke();
			Assert.Equal("Your game account is now connected to Facebook!", TakeBox());
			Assert.Equal("fb-nomad", game.Player.FacebookId);
			Assert.Equal("fb-nomad", ServerString("facebook_id"));
			facebook.connectedButton.onClick.Invoke();
			Assert.Equal("Your game account has now been disconnected from Facebook!", TakeBox());
			SignIn(null);
		}
	}
}
