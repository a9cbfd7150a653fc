using System.IO;
using BelsaNex.ClientUnity.Activity;
using Darkzone.Tests.Start;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.Account
{
	public class SettingsTests : IClassFixture<GameStartFixture>
	{
		private readonly GameStartFixture game;

		public SettingsTests(GameStartFixture game)
		{
			this.game = game;
		}

		private static Button SettingsButton()
		{
			return UIController.GetUIController().mainHudPanel.GetCurrentHUD().settingsHUDPanel.GetComponent<Button>();
		}

		/// <summary>
		/// The HUD's settings: music and interface sounds switched off, shown off and locked, the interface
		/// sounds muted, and the choice saved to the player's preferences when the settings close.
		/// </summary>
		[Fact]
		public void SoundsSwitchedOffAreKept()
		{
			SettingsPanel settings = AccountTests.OpenSettings();
			settings.musicToggle.isOn = false;
			settings.uiSoundFXToggle.isOn = false;
			Assert.Equal("Off", settings.musicState.text);
			Assert.False(settings.musicVolume.interactable);
			Assert.False(settings.uiSoundFXVolume.interactable);
			float volume;
			Assert.True(SoundManager.instance.audioMixer.GetFloat("uiSfxVolume", out volume));
			Assert.Equal(-80f, volume);

			SettingsButton().onClick.Invoke();
			Assert.False(settings.isActiveAndEnabled);
			string saved = File.ReadAllText(Path.Combine(game.PersistentDataPath, "PlayerPrefs.json"));
			Assert.Contains("\"MusicEnabled\":0", saved);
			Assert.Contains("\"SoundFXEnabled\":0", saved);
		}

		/// <summary>
		/// The world sounds switched off and on again play at the world volume that the player set, not at full level.
		/// </summary>
		[Fact]
		public void WorldSoundsSwitchedBackOnKeepTheirVolume()
		{
			SettingsPanel settings = AccountTests.OpenSettings();
			settings.worldSoundFXVolume.value = 0.25f;
			settings.worldSoundFXToggle.isOn = false;
			settings.worldSoundFXToggle.isOn = true;
			float volume;
			Assert.True(SoundManager.instance.audioMixer.GetFloat("worldSfxVolume", out volume));
			Assert.Equal(SoundUtils.Linear01ToDB(0.25f), volume);
			SettingsButton().onClick.Invoke();
		}

		/// <summary>
		/// The settings' daily rewards: the guide, shown in the settings' place, lists the player's daily rewards
		/// with the next one chosen, and its back closes it.
		/// </summary>
		[Fact]
		public void TheDailyRewardGuideListsTheRewardsAndItsBackClosesIt()
		{
			SettingsPanel settings = AccountTests.OpenSettings();
			AccountTests.Tap(settings.generalPanel, "Daily Rewards Button");
			Host.Frame();
			DailyRewardGuidePanel guide = settings.dailyRewardGuidePanel;
			Assert.Equal(guide, GameStart.ShownPanel());
			Assert.Equal(game.Player.GetDailyRewardList().Count, guide.scrollView.GetComponentsInChildren<ScrollElementDailyReward>().Length);
			Assert.EndsWith(" " + (game.Player.GetDailyRewardIndex() + 1), guide.largeDayLabel.text);

			AccountTests.Tap(guide.gameObject, "Back Button");
			Host.Frame();
			Assert.False(guide.isActiveAndEnabled);
			Assert.Null(GameStart.ShownPanel());
			Assert.False(settings.isActiveAndEnabled);
		}

		/// <summary>
		/// The settings' mailing list: an address that isn't one is refused on the panel; a good one is sent,
		/// the player is on the list with the config's reward, and the settings no longer offer it.
		/// </summary>
		[Fact]
		public void ThePlayerJoinsTheMailingList()
		{
			SettingsPanel settings = AccountTests.OpenSettings();
			Assert.True(settings.mailingListButton.gameObject.activeSelf);
			settings.mailingListButton.onClick.Invoke();
			TutorialMailingListPanel panel = UIController.GetUIController().tutorialController.tutorial28MailingListPanel;
			Assert.True(game.RunUntil(() => panel.isActiveAndEnabled));
			Host.Frame();
			long shards = game.Player.CurrencySet.Quantity(CurrencyType.Shards);

			panel.emailField.text = "commander";
			panel.signUpButton.onClick.Invoke();
			Assert.True(panel.emailInvalidLitePanel.gameObject.activeSelf);
			Assert.False(game.Player.MailingList);

			panel.emailField.text = "commander@example.com";
			panel.signUpButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => !panel.isActiveAndEnabled));
			Assert.False(panel.emailInUsePanel.gameObject.activeSelf);
			Assert.True(game.Player.MailingList);
			Assert.Equal(shards + 100, game.Player.CurrencySet.Quantity(CurrencyType.Shards));
			lock (game.Server.State.Lock)
				Assert.True((bool)game.Server.State.Player["mailing_list"]);
			AccountTests.OpenSettings();
			Assert.False(settings.mailingListButton.gameObject.activeSelf);
			SettingsButton().onClick.Invoke();
		}
	}
}
