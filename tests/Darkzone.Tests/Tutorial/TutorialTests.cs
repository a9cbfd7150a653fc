using Darkzone.Tests.Start;
using GameServerStandIn;
using LitJson;
using MeltaTro.Data;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.Tutorial
{
	/// <summary>
	/// The game started for a player whose server state the subclass sets.
	/// </summary>
	public abstract class TutorialStart : GameStartFixture
	{
		public TutorialController Tutorials { get { return UIController.GetUIController().tutorialController; } }

		/// <summary>
		/// The server's step of the player's tutorial, -1 when the player has no record of it.
		/// </summary>
		public int ServerStep(string subtype)
		{
			lock (Server.State.Lock)
			{
				JsonData tutorials = Server.State.Player["tutorials"];
				for (int i = 0; i < tutorials.Count; i++)
				{
					if ((string)tutorials[i]["subtype"] == subtype)
						return (int)tutorials[i]["step"];
				}
				return -1;
			}
		}

		protected static void SetTutorials(JsonData player, string records)
		{
			player["tutorials"] = JsonMapper.ToObject(records);
		}
	}

	/// <summary>
	/// The server's new player: no tutorial begun, the headquarters' plot empty.
	/// </summary>
	public class NewPlayerStart : TutorialStart
	{
		protected override bool NewPlayer { get { return true; } }
	}

	/// <summary>
	/// A player past the new-player tutorials but the research lab's, whose lab is already past level 1.
	/// </summary>
	public class ReturningPlayerStart : TutorialStart
	{
		protected override void Arrange(GameServer server)
		{
			lock (server.State.Lock)
			{
				SetTutorials(server.State.Player, "[{\"subtype\":\"1_build_hq\",\"step\":2},{\"subtype\":\"2_main_objective\",\"step\":3},"
						+ "{\"subtype\":\"4_level_headquarters\",\"step\":6},{\"subtype\":\"5_resource_collection\",\"step\":2},"
						+ "{\"subtype\":\"6_barracks_and_troop_production\",\"step\":4}]");
				JsonData structures = server.State.Player["cities"][0]["structures"];
				for (int i = 0; i < structures.Count; i++)
				{
					if ((string)structures[i]["subtype"] == "researchlab")
						structures[i]["level"] = 2;
				}
			}
		}
	}

	public class NewPlayerTutorialTests : IClassFixture<NewPlayerStart>
	{
		private readonly NewPlayerStart game;

		public NewPlayerTutorialTests(NewPlayerStart game)
		{
			this.game = game;
		}

		/// <summary>
		/// Tutorial 1 as a new player meets it: the two welcome screens, the headquarters' plot pointed at (a tap on
		/// another plot doesn't count), its Build button, the Headquarters in the build list, the confirm button, then
		/// the plot's free finish, which the server takes; the server records step 1 when the build is confirmed and
		/// step 2 once the headquarters stands, and the tutorial's screens are down.
		/// </summary>
		[Fact]
		public void ANewPlayerIsWalkedThroughBuildingTheHeadquarters()
		{
			TutorialController tutorials = game.Tutorials;
			UIController ui = UIController.GetUIController();
			Assert.IsType<Tutorial1NewPlayer>(tutorials.GetCurrentTutorial());
			Assert.Null(game.Player.GetHome().GetStructureByBuildingType(StructureType.Headquarters));
			Assert.Same(tutorials.tutorial1WelcomeAPanel, GameStart.ShownPanel());
			tutorials.tutorial1WelcomeAPanel.GetComponentInChildren<Button>().onClick.Invoke();
			Assert.Same(tutorials.tutorial1WelcomeBPanel, GameStart.ShownPanel());
			tutorials.tutorial1WelcomeBPanel.GetComponentInChildren<Button>().onClick.Invoke();
			Host.Frame();
			Assert.True(tutorials.tutorialSelectPlotWorldCanvas.gameObject.activeSelf);

			CitySelectionController.GetSelectionController().selection.SetSelectedObject(game.Scene.slotController.Get(SlotType.Barracks, 1).gameObject);
			Host.Frame();
			Assert.True(tutorials.tutorial1TapHQPlot.activeSelf);
			Assert.False(tutorials.mainButtonIndicator.activeSelf);

			tutorials.tutorialMaskButton.onClick.Invoke();
			Host.Frame();
			Button build = ui.slotSelectionPanel.GetButton(SlotButtonType.Build);
			Assert.False(tutorials.tutorial1TapHQPlot.activeSelf);
			Assert.True(tutorials.mainButtonIndicator.activeSelf);
			Assert.Same(build.transform, tutorials.mainButtonIndicator.transform.parent);

			build.onClick.Invoke();
			Host.Frame();
			Assert.Same(ui.structureSelectPanel, GameStart.ShownPanel());
			tutorials.tutorialMaskButton.onClick.Invoke();
			Host.Frame();
			Assert.Same(ui.baseConfirmPanel, GameStart.ShownPanel());
			Assert.Equal(-1, game.ServerStep(Tutorial1NewPlayer.tutorialServerString));

			Assert.True(game.RunUntil(() => tutorials.buildConfirmIndicator.activeSelf));
			ui.baseConfirmPanel.confirmButton.onClick.Invoke();
			Button free = ui.slotSelectionPanel.GetButton(SlotButtonType.VipComplete);
			Assert.True(free.gameObject.activeSelf);
			Assert.True(tutorials.vipButtonIndicator.activeSelf);
			Assert.Same(free.transform, tutorials.vipButtonIndicator.transform.parent);
			free.onClick.Invoke();
			Assert.Equal(1, game.Player.GetHome().GetStructureByBuildingType(StructureType.Headquarters).Level);
			Assert.True(game.RunUntil(() => game.ServerStep(Tutorial1NewPlayer.tutorialServerString) == 2 && ServerHeadquartersLevel() == 1));
			Assert.False(TutorialController.ValidateTutorial1(game.Player));
			Assert.False(tutorials.tutorialOverlay.gameObject.activeSelf);
			Assert.False(tutorials.vipButtonIndicator.activeSelf);
			// The server took the free finish: no sync error comes back.
			game.RunUntil(() => game.Desyncs.Count > 0, 1);
			Assert.Empty(game.Desyncs);
		}

		private int ServerHeadquartersLevel()
		{
			lock (game.Server.State.Lock)
			{
				foreach (JsonData structure in game.Server.State.Player["cities"][0]["structures"])
				{
					if ((string)structure["subtype"] == "headquarters")
						return (int)structure["level"];
				}
				return -1;
			}
		}
	}

	public class ReturningPlayerTutorialTests : IClassFixture<ReturningPlayerStart>
	{
		private readonly ReturningPlayerStart game;

		public ReturningPlayerTutorialTests(ReturningPlayerStart game)
		{
			this.game = game;
		}

		/// <summary>
		/// A player past the tutorials starts with none running: the research lab's tutorial, which a lab past level
		/// 1 makes moot, is completed on the server (CompleteTutorialTask) and the tutorial screens are taken down.
		/// </summary>
		[Fact]
		public void AFinishedPlayerIsNotShownTheTutorialAgain()
		{
			TutorialController tutorials = game.Tutorials;
			Assert.True(game.RunUntil(() => game.ServerStep(Tutorial8ResearchLab.tutorial8ServerString) == 3));
			Assert.Null(tutorials.GetCurrentTutorial());
			Assert.False(tutorials.IsTutorialInProgress());
			Assert.True(tutorials.tutorial1WelcomeAPanel == null);
			Assert.False(GameStart.ShownPanel() is TutorialBaseUIPanel || GameStart.ShownPanel() is TutorialWelcomePanel);
		}
	}
}
