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

		private SettingsPanel OpenSettings()
		{
			SettingsPanel settings = Hud.settingsPanel;
			if (!settings.isActiveAndEnabled)
				settings.OnSettingsButtonClick();
			Host.Frame();
			return settings;
		}

		private static void EndEdit(InputField field, string text)
		{
			field.text = text;
			field.onEndEdit.Invoke(text);
		}

		/// <summary>
		/// From the HUD's settings: a name another player holds is refused before the rename item is bought;
		/// a free one is bought and used, on the server and in the game; the profile shows the new name.
		/// </summary>
		[Fact]
		public void TheProfileShowsThePlayerWhoIsRenamedWithAFreeName()
		{
			SettingsPanel settings = OpenSettings();
			settings.viewRenamePanelButton();
			Host.Frame();
			PlayerRenamePanel rename = Hud.playerRenamePanel;
			Assert.Equal("Rename Commander", rename.panelHeaderText.text);
			long shards = game.Player.CurrencySet.Quantity(CurrencyType.Shards);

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

			settings.ViewProfileButton();
			Host.Frame();
			PlayerProfileCompact profile = UIController.GetUIController().playerProfileCompact;
			Assert.Equal("Warlord", profile.playerNameHeaderText.text);
			Assert.True(game.RunUntil(() => !profile.heroAvatarSpinner.gameObject.activeSelf));
			Assert.EndsWith(">1</color>", profile.hqLabel.text);
			ActivityManager.Back();
		}

		private static T LinkComponent<T>(SettingsPanel settings) where T : Component
		{
			GameObject link = Host.CreateSceneObject(typeof(T).Name, typeof(T));
			link.transform.SetParent(settings.accountPanel.transform);
			return link.GetComponent<T>();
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
		/// sign-in services (the link reaching the analytics service), a refused sign-in links nothing, Game Center is not offered on this platform, and
		/// the Steam and Amazon components take themselves away on it.
		/// </summary>
		[Fact]
		public void AccountsAreLinkedAndUnlinkedThroughTheSignInServices()
		{
			SettingsPanel settings = OpenSettings();
			FacebookMobileLinkAccountComponent facebook = LinkComponent<FacebookMobileLinkAccountComponent>(settings);
			Assert.Equal("Log in to connect your account", facebook.stateText.text);
			SignIn("fb-7:Commander");
			facebook.OnConnectClick();
			Assert.Equal("Your game account is now connected to Facebook!", TakeBox());
			Assert.Equal("fb-7", game.Player.FacebookId);
			Assert.Equal("fb-7", ServerString("facebook_id"));
			Assert.Equal("Logged in", facebook.stateText.text);
			Assert.Contains(GameAnalyticsSDK.GameAnalytics.Events, e => e.EventId == "account_linked:Facebook");
			facebook.OnConnectClick();
			Assert.Equal("Your game account has now been disconnected from Facebook!", TakeBox());
			Assert.Null(game.Player.FacebookId);
			Assert.Null(ServerString("facebook_id"));

			// a sign-in that the service refuses links nothing
			GooglePlayMobileLinkAccountComponent google = LinkComponent<GooglePlayMobileLinkAccountComponent>(settings);
			SignIn(null);
			google.OnConnectClick();
			Assert.Equal("Google Sign-In failed. Please try again.", TakeBox());
			Assert.True(google.linkButton.interactable);
			SignIn("gp-7:Commander");
			google.OnConnectClick();
			Assert.Equal("Your game account is now connected to Google Play!", TakeBox());
			Assert.Equal("gp-7", ServerString("googleplay_id"));
			google.OnConnectClick();
			Assert.Equal("Your game account has now been disconnected from Google Play!", TakeBox());
			Assert.Null(game.Player.GooglePlayId);

			LinkComponent<GameCenterLinkAccountComponent>(settings).OnConnectClick();
			Assert.Equal("Game Center is not available on this platform.", TakeBox());
			SteamLinkAccountComponent steam = LinkComponent<SteamLinkAccountComponent>(settings);
			LoginWithAmazonLinkAccountComponent amazon = LinkComponent<LoginWithAmazonLinkAccountComponent>(settings);
			Host.Frame();
			Assert.True(steam == null && amazon == null);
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
			FacebookMobileLinkAccountComponent facebook = LinkComponent<FacebookMobileLinkAccountComponent>(settings);
			SwitchAccountPanel switchPanel = Hud.switchAccountPanel;
			SignIn("fb-nomad:Nomad");
			facebook.OnConnectClick();
			Assert.True(game.RunUntil(() => switchPanel.isActiveAndEnabled));
			Assert.Equal("Nomad", switchPanel.linkedPlayerNameText.text);
			Assert.Equal(game.Player.Name, switchPanel.currentPlayerNameText.text);
			Assert.Null(game.Player.FacebookId);

			switchPanel.currentSelected.isOn = true;
			switchPanel.socialSelected.isOn = false;
			switchPanel.OnLinkButton();
			Assert.Equal("Your game account is now connected to Facebook!", TakeBox());
			Assert.Equal("fb-nomad", game.Player.FacebookId);
			Assert.Equal("fb-nomad", ServerString("facebook_id"));
			facebook.OnConnectClick();
			Assert.Equal("Your game account has now been disconnected from Facebook!", TakeBox());
			SignIn(null);
		}
	}
}
