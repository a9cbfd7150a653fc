using System.Linq;
using Darkzone.Tests.CityArea;
using MeltaTro.Data;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.Alliance
{
	/// <summary>
	/// The alliance's rallies, from the situation room's Rally button: the open rallies of the members
	/// (Orion's, on the invader) are listed against the alliance's limit; the info window opens and closes; the
	/// rally's troop information lists its contributors with their units.
	/// </summary>
	public class AllianceRalliesTests : IClassFixture<IronWolvesCityStart>
	{
		private readonly IronWolvesCityStart game;

		public AllianceRalliesTests(IronWolvesCityStart game)
		{
			this.game = game;
		}

		[Fact]
		public void TheSituationRoom_ListsTheAlliancesRallies()
		{
			RalliesOverviewPanel rallies = UIController.GetUIController().mainHudPanel.ralliesOverviewPanel;
			game.Tap(SlotType.Interior, 6);
			game.Click(SlotButtonType.Rally, rallies);

			ComponentPanelOpenRally[] open = null;
			Assert.True(game.RunUntil(() => (open = rallies.scrollView.GetComponentsInChildren<ComponentPanelOpenRally>(true)).Length > 0));
			Assert.Contains("Orion", open.Single().rallyLeaderName.text);
			Assert.Equal(1, game.Player.Controller.GetRallyCache().Count());
			// the header counts them against the alliance's limit (the alliance_rally_limit stat)
			Assert.True(game.RunUntil(() => rallies.activeRalliesHeaderLabel.text.Contains("1/5")));

			// the info window opens from its button and closes back to the rallies
			rallies.infoButton.onClick.Invoke();
			Assert.True(rallies.infoPanel.isActiveAndEnabled);
			rallies.infoPanel.GetComponentsInChildren<Button>().Single().onClick.Invoke();
			Assert.True(game.RunUntil(() => !rallies.infoPanel.isActiveAndEnabled));
			Assert.Same(rallies, GameStart.ShownPanel());

			// the rally's troop information lists its two contributors (Orion's own units and Raider's) and their power
			RallyTroopInformationPanel troops = UIController.GetUIController().mainHudPanel.rallyTroopInformationPanel;
			open.Single().infoButton.onClick.Invoke();
			Assert.Same(troops, GameStart.ShownPanel());
			Assert.Equal("2", troops.contributorsValue.text);
			Assert.Equal("80", troops.powerValue.text);
			ComponentPanelRallyTroopHeader[] rows = troops.spawnArea.GetComponentsInChildren<ComponentPanelRallyTroopHeader>(true);
			Assert.Equal(new[] { "Orion", "Raider" }, rows.Select(row => row.playerName.text));
			Assert.Equal(new[] { "Tier 1 Light Infantry 40", "Tier 1 Light Infantry 20, Tier 1 Heavy Infantry 10" }, rows.Select(row => string.Join(", ",
				row.unitListParent.GetComponentsInChildren<RallyTroopsComponent>(true).Select(unit => unit.unitNameText.text + " " + unit.deployedValue.text))));
			troops.backButton.GetComponent<Button>().onClick.Invoke();
			Assert.Same(rallies, GameStart.ShownPanel());
		}
	}

	/// <summary>
	/// A player of no alliance who opens the situation room's rallies is told to join one first.
	/// </summary>
	public class RalliesWithoutAllianceTests : IClassFixture<CityGameFixture>
	{
		private readonly CityGameFixture game;

		public RalliesWithoutAllianceTests(CityGameFixture game)
		{
			this.game = game;
		}

		[Fact]
		public void TheSituationRoom_WithoutAnAlliance_AsksToJoinOne()
		{
			game.Tap(SlotType.Interior, 6);
			game.Click(SlotButtonType.Rally);

			MeltaTro.UI.NotificationBox box = null;
			Assert.True(game.RunUntil(() => (box = GameStart.ShownPanel() as MeltaTro.UI.NotificationBox) != null, 5));
			Assert.Contains(box.GetComponentsInChildren<Text>(true), text => text.text.Contains("You must be in an Alliance"));
		}
	}
}
