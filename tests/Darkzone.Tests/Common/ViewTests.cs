using Darkzone.Tests.World;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.Common
{
	/// <summary>
	/// The HUD's world/city button as the player presses it: the view's camera and music follow it.
	/// </summary>
	public class ViewTests : IClassFixture<WorldGameFixture>
	{
		private readonly WorldGameFixture game;

		public ViewTests(WorldGameFixture game)
		{
			this.game = game;
		}

		private HudStateManager Hud { get { return UIController.GetUIController().mainHudPanel.hudStateManager; } }

		/// <summary>
		/// Presses the HUD's world button (in the city) or city button (in the world) until the view is the one
		/// asked for (the first press into the world builds its map).
		/// </summary>
		private void Show(HudState view)
		{
			for (int i = 0; i < 3 && Hud.State != view; i++)
			{
				game.Tap((Hud.State == HudState.World ? game.Hud.cityHUDPanel : game.Hud.worldHUDPanel).GetComponent<Button>());
				game.RunUntil(() => Hud.State == view, 5);
			}
			Assert.Equal(view, Hud.State);
			game.RunUntil(() => false, 0.3);
		}

		private static Vector2 Ground(Component camera)
		{
			return new Vector2(camera.transform.position.x, camera.transform.position.z);
		}

		[Fact]
		public void TheWorldButtonSwitchesToTheWorldCameraAndBackToTheCitysDefaultView()
		{
			Show(HudState.City);
			Camera city = Hud.cityCamera;
			Camera world = Hud.worldCamera;
			CameraController cityController = city.GetComponent<CameraController>();
			Vector2 cityView = new Vector2(cityController.defaultCityView.x, cityController.defaultCityView.z);
			cityController.SnapCameraPosition(city.transform.position + new Vector3(5f, 0f, 5f));
			Assert.NotEqual(cityView, Ground(city));

			Show(HudState.World);
			Assert.True(world.gameObject.activeSelf);
			Assert.False(city.gameObject.activeSelf);

			Show(HudState.City);
			Assert.True(city.gameObject.activeSelf);
			Assert.False(world.gameObject.activeSelf);
			Assert.True(game.RunUntil(() => Vector2.Distance(cityView, Ground(city)) < 0.01f, 5));
		}

		[Fact]
		public void TheFirstScenesMusicAndSoundManagersPlayOnInTheGameSceneAndSwitchTracksWithTheView()
		{
			// The game scene's own music manager gave way to the one the first scene made.
			MusicManager music = MusicManager.Instance;
			Assert.Same(music, Assert.Single(Object.FindObjectsOfType<MusicManager>()));
			Assert.Same(SoundManager.instance, Assert.Single(Object.FindObjectsOfType<SoundManager>()));
			Show(HudState.City);
			Assert.Equal(MusicManager.MusicType.Facility, music.currentType);

			Show(HudState.World);
			Assert.Equal(MusicManager.MusicType.World, music.currentType);
			Assert.Equal(MusicManager.MusicType.World, Hud.GetCurrentHUDMusicType());

			Show(HudState.City);
			Assert.Equal(MusicManager.MusicType.Facility, music.currentType);
		}
	}
}
