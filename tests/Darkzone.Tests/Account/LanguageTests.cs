using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;
using Darkzone.Tests.Start;
using MeltaTro.Scene;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.Account
{
	public class LanguageTests : IClassFixture<GameStartFixture>
	{
		private readonly GameStartFixture game;

		public LanguageTests(GameStartFixture game)
		{
			this.game = game;
		}

		/// <summary>
		/// The language tab of the HUD's settings, once it shows the language chosen.
		/// </summary>
		private LanguagePanel OpenLanguageTab()
		{
			SettingsPanel settings = AccountTests.OpenSettings();
			settings.languageTab.GetButton().onClick.Invoke();
			LanguagePanel language = Assert.Single(settings.languagePanel.GetComponents<LanguagePanel>());
			Assert.True(game.RunUntil(() => language.englishLanguageToggle.isOn || language.germanLanguageToggle.isOn, 2));
			return language;
		}

		/// <summary>
		/// The settings' language tab: the language already loaded is kept without a word; another is saved,
		/// and once the player confirms, the game starts again, loading its strings anew, with that language
		/// chosen.
		/// </summary>
		[Fact]
		public void AnotherLanguageIsSavedAndTheGameStartsAgain()
		{
			LanguagePanel language = OpenLanguageTab();
			Assert.True(language.englishLanguageToggle.isOn);
			language.englishLanguageToggle.isOn = false;
			language.englishLanguageToggle.isOn = true;
			Host.Frame();
			Assert.IsType<SettingsPanel>(GameStart.ShownPanel());

			language.germanLanguageToggle.isOn = true;
			Assert.Equal("de-DE", GameManager.Instance.ConfigFile.Language);
			MeltaTro.UI.NotificationBox box = null;
			Assert.True(game.RunUntil(() => (box = GameStart.ShownPanel() as MeltaTro.UI.NotificationBox) != null, 3));
			Assert.Equal("The game will now launch using your selected language.", box.GetComponentsInChildren<Text>(true)[1].text);
			LanguageFile strings = LanguageContext.Instance.GetClientLanguage();
			GameScene before = game.Scene;
			Button[] buttons = box.buttonPanel.GetComponentsInChildren<Button>();
			buttons[buttons.Length - 1].onClick.Invoke();

			Assert.True(game.RunUntil(() => game.Scene != null && game.Scene != before && game.Player != null, 30));
			Assert.NotNull(LanguageContext.Instance.GetClientLanguage());
			Assert.NotSame(strings, LanguageContext.Instance.GetClientLanguage());
			language = OpenLanguageTab();
			Assert.True(language.germanLanguageToggle.isOn);
			Assert.False(language.englishLanguageToggle.isOn);
		}
	}
}
