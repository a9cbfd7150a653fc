/*
 * Drives the city's other structures through the real UI against the game server run by the
 * CityStructuresFixture. Each test builds or taps a plot and clicks the plot panel's buttons. It
 * then checks the client's objects and, through OnServer and Find, the server's JSON copy of the
 * player. The fixture is shared by every test in the class, whatever order xUnit runs them in. So
 * structures built and currencies spent by one test are still there for the others.
 */
using System;
using System.Linq;
using BelsaNex.ClientUnity.Activity;
using LitJson;
using MeltaTro.Data;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using static Darkzone.Tests.CityArea.CityGameFixture;

namespace Darkzone.Tests.CityArea
{
	/// <summary>
	/// The structures that the city builds beyond the tutorial's, as the player builds and uses them: the resource
	/// producers, the supply depot, the turret, the engineering, the factory's vehicles, the walls' defenses, the
	/// global network's trade to an ally, and the facility overview that lists the player's army and stats.
	/// </summary>
	public class StructureTests : IClassFixture<CityStructuresFixture>
	{
		private readonly CityStructuresFixture game;

		public StructureTests(CityStructuresFixture game)
		{
			this.game = game;
		}

		[Fact]
		public void TheOtherStructuresAreBuiltInTheirPlotsAndOpenTheirScreens()
		{
			UIController ui = UIController.GetUIController();
			// Each tuple lists the structure, its plot kind and index, the title the plot panel
			// shows for it, and the button the panel must offer for that structure.
			var plots = new[]
			{
				(StructureType.OilRig, SlotType.Exterior, 4, "Oil Rig", SlotButtonType.Collect),
				(StructureType.BlackMarket, SlotType.Exterior, 5, "Black Market", SlotButtonType.Collect),
				(StructureType.SupplyDepot, SlotType.Interior, 7, "Supply Depot", SlotButtonType.Upgrade),
				(StructureType.Turret, SlotType.Turrets, 0, "Turret", SlotButtonType.Upgrade),
				(StructureType.Engineering, SlotType.Interior, 8, "Engineering", SlotButtonType.Hero),
			};
			foreach (var (type, slot, position, name, action) in plots)
			{
				// The built structure is kept so the info panel's structure can be compared with
				// it by reference further down.
				Structure built = game.Build(type, slot, position);
				// Tap selects the plot and returns the plot panel. A fresh build is level 1, so
				// for the first row the title must read "Oil Rig - Level 1".
				Assert.Equal(name + " - Level 1", game.Tap(slot, position).currentlySelectedText.text);
				// The message names the structure and the missing button when the button's object
				// is inactive.
				Assert.True(game.Plot.GetButton(action).gameObject.activeSelf, type + " offers no " + action);

				// Each one's upgrade screen opens its own information panel.
				game.Click(SlotButtonType.Upgrade, ui.baseConfirmPanel);
				// The info button replaces the upgrade screen with the structure's info panel.
				ui.baseConfirmPanel.extendedInfoButton.onClick.Invoke();
				// The cast throws if the shown panel is some other type, so a wrong screen fails
				// here before the Same check. Same demands the very object that Build returned.
				Assert.Same(built, ((ExtendedInfoPanelStructure)GameStart.ShownPanel()).structure);
			}

			// The engineering's Hero opens the hero screen.
			game.Tap(SlotType.Interior, 8);
			game.Click(SlotButtonType.Hero, ui.mainHudPanel.heroPanel);
		}

		[Fact]
		public void TheFactoryTrainsVehiclesAndTheWallsDefenses()
		{
			UnitProductionPanel production = UIController.GetUIController().mainHudPanel.productionPanel;
			game.Build(StructureType.Factory, SlotType.Factory, 0);
			// Each tuple lists the plot, the button that opens production, the unit's subtype, its
			// row title, the production queue's subtype, and the currency the training spends.
			var trainings = new[]
			{
				(SlotType.Factory, SlotButtonType.Production, "tier_1_ground_vehicle", "Tier 1 Ground Vehicle", "vehicle", "currency5"),
				(SlotType.Wall, SlotButtonType.Defenses, "tier_1_basic_defense", "Tier 1 Basic Defense", "defense", "currency6"),
			};
			foreach (var (slot, action, unit, name, queue, currency) in trainings)
			{
				game.Tap(slot, 0);
				game.Click(action, production);
				// Single throws unless exactly one row has that title. Passing true to
				// GetComponentsInChildren also collects rows on inactive objects.
				production.scrollView.GetComponentsInChildren<UnitPanel>(true).Single(row => row.unitName.text == name).selectButton.onClick.Invoke();
				// The currency is read before training so its drop can be checked afterwards.
				long held = game.Player.CurrencySet.Quantity(currency);
				// The slider is set halfway. No exact count is asserted, only that at least one
				// unit was queued.
				production.troopBuildingPanel.trainingSlider.value = 0.5f;
				production.troopBuildingPanel.standardTrainButton.onClick.Invoke();

				// This is the client's own queue, filled as soon as the button is pressed.
				long queued = game.Home.GetProductionQueue(queue).CalculateUnitCount(unit);
				Assert.True(queued > 0);
				Assert.True(game.Player.CurrencySet.Quantity(currency) < held);
				// The server hears of the training later, so this polls the first city's queue.
				// The ContainsKey guard covers an entry that has no "units" yet; otherwise Find
				// returns null when nothing matches.
				Assert.True(game.RunUntil(() => game.OnServer(player =>
				{
					JsonData entry = Find(player["cities"][0]["production_queues"], "subtype", queue);
					return entry.ContainsKey("units") && Find(entry["units"], "subtype", unit) != null;
				})));
			}
		}

		[Fact]
		public void TheGlobalNetworkTradesResourcesToAnAlly()
		{
			UIController ui = UIController.GetUIController();
			TradePanel trade = ui.mainHudPanel.tradePanel;
			game.Build(StructureType.GlobalNetwork, SlotType.Network, 0);
			game.Tap(SlotType.Network, 0);
			game.Click(SlotButtonType.Trade, trade);
			// The row found by the last poll is captured in this variable for use after the wait.
			ScrollElementAllianceMemberTrade raider = null;
			// The ally list fills after the screen opens, so it is polled until a row named
			// "Raider" appears. SingleOrDefault gives null while there is none and throws if there
			// are two.
			Assert.True(game.RunUntil(() => (raider = trade.selectAllyPanel.allianceMemberScrollPrefab.GetComponentsInChildren<ScrollElementAllianceMemberTrade>()
				.SingleOrDefault(row => row.playerName.text == "Raider")) != null));
			raider.selectionButton.onClick.Invoke();
			trade.selectAllyPanel.nextButton.onClick.Invoke();
			// the stat's 10% tax (value 0.1) less the network's 5% of it (modifier 1 - 0.05)
			Assert.Equal("9.5%", trade.selectResourcesPanel.taxRateValue.text);
			// The test treats currency6 as alloy: the Alloy slider's 100 arrives on the server as
			// currency6.
			long alloy = game.Player.CurrencySet.Quantity("currency6");
			// Cast throws if any slider is not a MarchTradeSelectionPanel.
			trade.selectResourcesPanel.sliderController.GetSliders().Cast<MarchTradeSelectionPanel>().Single(row => row.currencyType == CurrencyType.Alloy).SetAmount(100);
			trade.selectResourcesPanel.continueButton.onClick.Invoke();

			// The dropship carries the load to the ally's city.
			Assert.True(game.RunUntil(() => GameStart.ShownPanel() == ui.marchUI.marchDropshipPanel));
			// Each march screen appears some frames after the one before, hence a wait before
			// every button press.
			ui.marchUI.marchDropshipPanel.assignButton.onClick.Invoke();
			Assert.True(game.RunUntil(() => GameStart.ShownPanel() == ui.marchUI.marchConfirmPanel));
			ui.marchUI.marchConfirmPanel.deployButton.onClick.Invoke();
			JsonData march = null;
			// The server stores the intent as a number, so the enum is cast to int for the match.
			Assert.True(game.RunUntil(() => (march = game.OnServer(player => Find(player["marches"], "intent", (int)MarchIntent.Delivery))) != null));
			// The march's target is the ally's city position in the fixture's world.
			Assert.Equal(54, (int)march["x"]);
			Assert.Equal(47, (int)march["y"]);
			Assert.Equal(100, (int)Find(march["currencies"], "subtype", "currency6")["quantity"]);
			// The client learns of the march later than the server does.
			Assert.True(game.RunUntil(() => game.Player.GetMarches().Any(m => m.Intent == MarchIntent.Delivery)));
			// the 100 and its tax, rounded up (9.5 to 10)
			Assert.Equal(alloy - 110, game.Player.CurrencySet.Quantity("currency6"));
		}

		[Fact]
		public void TheFacilityOverviewListsTheArmyAndTheStatsOfItsTabs()
		{
			FacilityOverviewMainPanel overview = UIController.GetUIController().mainHudPanel.overviewPanel;
			game.Tap(SlotType.Headquarters, 0);
			game.Click(SlotButtonType.Overview, overview);
			overview.armyButton.onClick.Invoke();
			// One frame lets the army panel fill its rows before they are counted.
			Host.Frame();
			ComponentPanelFacilityOverviewArmy[] army = overview.armyPanel.scrollviewTransform.GetComponentsInChildren<ComponentPanelFacilityOverviewArmy>();
			// There is one row for each unit and each defense in the panel's static lists. The
			// last row is therefore the last defense, and the first row is the first unit.
			Assert.Equal(FacilityOverviewArmyPanel.fullUnitList.Count + FacilityOverviewArmyPanel.fullDefenseList.Count, army.Length);
			Assert.Equal("Tier 4 Air Defense", army.Last().unitName.text);
			Assert.Equal(game.Home.GetUnitCountByUnit("tier_1_light_infantry").ToString(), army.First().stationedValue.text);

			foreach (var (tab, type) in new[] { (overview.efficiencyButton, OverviewPanelType.efficiency), (overview.combatButton, OverviewPanelType.combat),
				(overview.knowledgeButton, OverviewPanelType.knowledge) })
			{
				// This goes back from the screen opened before (the army panel, then the previous
				// tab) so that each tab opens its stat panel anew.
				ActivityManager.Back(false);
				tab.onClick.Invoke();
				Host.Frame();
				// The row count must equal the number of stat objects of that tab's category.
				Assert.Equal(FacilityOverviewMainPanel.GetStatObjectFromOverviewCategory(type).Length,
					overview.statPanel.scrollviewTransform.GetComponentsInChildren<ComponentPanelFacilityOverviewStat>().Length);
			}
		}
	}
}
