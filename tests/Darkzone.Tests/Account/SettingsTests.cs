using System.IO;
using BelsaNex.ClientUnity.Activity;
using Darkzone.Tests.Start;
using UnityEngine;
using UnityEngine.StandIn;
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

		/// <summary>
		/// The HUD's settings: music and interface sounds switched off, shown off and locked, the interface
		/// sounds muted, and the choice saved to the player's preferences when the settings close.
		/// </summary>
		[Fact]
		public void SoundsSwitchedOffAreKept()
		{
			SettingsPanel settings = UIController.GetUIController().mainHudPanel.settingsPanel;
			settings.OnSettingsButtonClick();
			Host.Frame();
			settings.musicToggle.isOn = false;
			settings.uiSoundFXToggle.isOn = false;
			Assert.Equal("Off", settings.musicState.text);
			Assert.False(settings.musicVolume.interactable);
			Assert.False(settings.uiSoundFXVolume.interactable);
			float volume;
			Assert.True(SoundManager.instance.audioMixer.GetFloat("uiSfxVolume", out volume));
			Assert.Equal(-80f, volume);

			settings.OnSettingsButtonClick();
			Assert.False(settings.isActiveAndEnabled);
			string saved = File.ReadAllText(Path.Combine(game.PersistentDataPath, "PlayerPrefs.json"));
			Assert.Contains("\"MusicEnabled\":0", saved);
			Assert.Contains("\"SoundFXEnabled\":0", saved);
		}
	}
}
