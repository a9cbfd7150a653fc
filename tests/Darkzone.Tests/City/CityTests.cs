using System;
using System.Linq;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using Darkzone.Tests.Start;
using LitJson;
using MeltaTro.Data;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using static Darkzone.Tests.CityArea.CityGameFixture;

namespace Darkzone.Tests.CityArea
{
	/// <summary>
	/// The city's jobs as the player does them: tapping its plots, the plot panel's buttons and the screens
	/// they open; each checked in the client's state and in the server stand-in's.
	/// </summary>
	public class CityTests : IClassFixture<CityGameFixture>
	{
		/// <summary>
		/// The one fixture instance xUnit hands to every test of this class; client and server
		/// state are not reset between tests.
		/// </summary>
		private readonly CityGameFixture game;

		public CityTests(CityGameFixture game)
		{
			this.game = game;
		}

		/// <summary>
		/// Parses through ToString, so a value stored as an int, a long or a numeric string reads
		/// the same way; a missing key reads as 0 (for example, a structure with no "level" key
		/// gives 0).
		/// </summary>
		private static long Long(JsonData data, string key)
		{
			return data.ContainsKey(key) ? long.Parse(data[key].ToString()) : 0;
		}

		/// <summary>
		/// Reads a structure of the server's state of the player's city.
		/// </summary>
		private T OnServer<T>(long structureUid, Func<JsonData, T> read)
		{
			// Looks up the structure by its "uid" in the first city's "structures" and passes it
			// to read, under the server state's lock; read receives null when no structure has
			// that uid.
			return game.OnServer(player => read(Find(player["cities"][0]["structures"], "uid", structureUid)));
		}

		private long ServerQueued(string queue, string unit)
		{
			// Finds the production queue by its subtype, then the unit's entry in that queue's
			// "units" list; a queue with no "units" key, or a list without the unit, counts as 0
			// queued.
			return game.OnServer(player =>
			{
				JsonData units = Find(player["cities"][0]["production_queues"], "subtype", queue);
				JsonData entry = units.ContainsKey("units") ? Find(units["units"], "subtype", unit) : null;
				return entry == null ? 0 : Long(entry, "quantity");
			});
		}

		[Fact]
		public void TheCityShowsThePlayersStructuresInTheirPlots()
		{
			// The plot panel's caption takes the form "<name> - Level <n>", while a free plot
			// shows "Empty Plot".
			Assert.Equal("Headquarters - Level 1", game.Tap(SlotType.Headquarters, 0).currentlySelectedText.text);
			Assert.Equal("Barracks - Level 1", game.Tap(SlotType.Barracks, 0).currentlySelectedText.text);
			// Only a barracks offers Train, and Exterior 3 is left free here so that Build is
			// offered.
			Assert.True(game.Plot.GetButton(SlotButtonType.Train).gameObject.activeSelf);
			Assert.Equal("War Room - Level 1", game.Tap(SlotType.Interior, 6).currentlySelectedText.text);
			Assert.Equal("Airstrip - Level 1", game.Tap(SlotType.Airstrip, 0).currentlySelectedText.text);
			Assert.Equal("Empty Plot", game.Tap(SlotType.Exterior, 3).currentlySelectedText.text);
			Assert.True(game.Plot.GetButton(SlotButtonType.Build).gameObject.activeSelf);
		}

		[Fact]
		public void BuildingAStructureInAFreePlotTakesItsCostsAndGetsItsUidFromTheServer()
		{
			UIController ui = UIController.GetUIController();
			// Food is read before the build so that the 80 the alloy refinery costs can be checked
			// as a difference, whatever earlier tests left.
			long food = game.Player.CurrencySet.Quantity("currency4");
			game.Tap(SlotType.Exterior, 1);
			game.Click(SlotButtonType.Build, ui.structureSelectPanel);
			ui.structureSelectPanel.FindStructurePanelByType(StructureType.AlloyRefinery).selectButton.onClick.Invoke();
			Assert.Equal("Build (20s)", ui.baseConfirmPanel.confirmText.text);
			ui.baseConfirmPanel.confirmButton.onClick.Invoke();

			// The structure appears in the client as soon as the confirm is pressed, at level 0
			// and upgrading, before the server has given it a uid.
			Structure built = game.Home.GetStructureBySlot("slot8", 1);
			Assert.Equal(0, built.Level);
			Assert.True(built.IsUpgrading());
			Assert.Equal(food - 80, game.Player.CurrencySet.Quantity("currency4"));
			// The uid comes only from the server's reply, so the test polls for it before it can
			// look the structure up on the server.
			Assert.True(game.RunUntil(() => built.GetUidObject().HasUniqueId()));
			Assert.Equal("alloyrefinery", OnServer(built.GetUidObject().GetUniqueId(), structure => (string)structure["subtype"]));

			// Within the instant finish allowance the plot offers to finish the build for free.
			game.Tap(SlotType.Exterior, 1);
			game.Click(SlotButtonType.VipComplete);
			Assert.Equal(1, built.Level);
			Assert.False(built.IsUpgrading());
			Assert.True(game.RunUntil(() => OnServer(built.GetUidObject().GetUniqueId(), structure => Long(structure, "level")) == 1));

			// Walls need a level-2 research lab: the confirm is refused and nothing is built or sent.
			game.Tap(SlotType.Wall, 0);
			game.Click(SlotButtonType.Build, ui.structureSelectPanel);
			ui.structureSelectPanel.FindStructurePanelByType(StructureType.Wall).selectButton.onClick.Invoke();
			// With a requirement unmet, the confirm panel shows its not-met image, and pressing
			// confirm still leaves slot3 empty.
			Assert.True(ui.baseConfirmPanel.requirementsNotMetImage.enabled);
			ui.baseConfirmPanel.confirmButton.onClick.Invoke();
			Assert.Null(game.Home.GetStructureBySlot("slot3", 0));
		}

		[Fact]
		public void TheHeroArmoryIsBuiltAndAGearIsCraftedThroughItsSlotsSchematics()
		{
			UIController ui = UIController.GetUIController();
			game.Tap(SlotType.HeroArmory, 0);
			game.Click(SlotButtonType.Build, ui.structureSelectPanel);
			ui.structureSelectPanel.FindStructurePanelByType(StructureType.HeroArmory).selectButton.onClick.Invoke();
			ui.baseConfirmPanel.confirmButton.onClick.Invoke();
			// The hero armory's plot is keyed "slot14" at position 0, the same plot that was
			// tapped for the build.
			Structure armory = game.Home.GetStructureBySlot("slot14", 0);
			Assert.True(game.RunUntil(() => armory.GetUidObject().HasUniqueId()));
			game.Tap(SlotType.HeroArmory, 0);
			game.Click(SlotButtonType.VipComplete);
			Assert.True(game.RunUntil(() => OnServer(armory.GetUidObject().GetUniqueId(), structure => Long(structure, "level")) == 1));

			HeroArmoryPanel panel = ui.mainHudPanel.heroArmoryPanel;
			game.Tap(SlotType.HeroArmory, 0);
			Assert.Equal("Hero Armory - Level 1", game.Plot.currentlySelectedText.text);
			game.Click(SlotButtonType.HeroArmory, panel);
			GearSchematicsPanel schematics = panel.gearSchematicsPanel;
			// Single throws unless exactly one button under the schematics holder is named "Helmet
			// Button", so a renamed or duplicated button fails the test here.
			schematics.mainSchematicsHolder.GetComponentsInChildren<Button>().Single(b => b.name == "Helmet Button").onClick.Invoke();
			Host.Frame();
			Assert.True(schematics.specificGearSchematicHolder.activeSelf);
			ComponentGearSchematic helmet = schematics.schematicScrollView.GetComponentsInChildren<ComponentGearSchematic>().Single();
			Assert.Equal("Gear Helmet 1", helmet.gearName.text);
			// The level-1 helmet schematic has no lock icon, so its craft button can be used with
			// a level-1 armory.
			Assert.False(helmet.lockIcon.gameObject.activeSelf);

			int held = game.Player.Inventory.Quantity("gear_helmet_1");
			int steel = game.Player.Inventory.Quantity("crafting_steel");
			helmet.viewButton.onClick.Invoke();
			ViewGearPanel view = ui.mainHudPanel.viewGearPanel;
			Assert.Same(view, GameStart.ShownPanel());
			view.craftButton.onClick.Invoke();
			// Crafting takes 4 crafting_steel and adds one gear_helmet_1 in the client at once;
			// for example, 10 steel and 0 helmets become 6 and 1.
			Assert.Equal(held + 1, game.Player.Inventory.Quantity("gear_helmet_1"));
			Assert.Equal(steel - 4, game.Player.Inventory.Quantity("crafting_steel"));
			// Waits until the server's steel count matches, then reads the server's helmet count
			// with a single check.
			Assert.True(game.RunUntil(() => game.OnServer(player => Long(Find(player["items"], "subtype", "crafting_steel"), "quantity")) == steel - 4));
			Assert.Equal(held + 1, game.OnServer(player => Long(Find(player["items"], "subtype", "gear_helmet_1"), "quantity")));
		}

		[Fact]
		public void TheCommandPostsOutpostsShowTheirSlotsTroopsInformationAndDemolition()
		{
			MainHUDPanel hud = UIController.GetUIController().mainHudPanel;
			OutpostEngineeringPanel outposts = hud.outpostPanel;
			// Builds the engineering structure first; the later assertions on the outposts panel's
			// slots are made with it in place.
			game.Build(StructureType.Engineering, SlotType.Interior, 8);
			game.Tap(SlotType.Interior, 2);
			game.Click(SlotButtonType.Outposts, outposts);
			// Assert.Equal compares the three slot states in order: the strategic outpost already
			// held, one free slot and one locked slot.
			Assert.Equal(new[] { OutpostEngineeringButtonPanel.OutpostState.strategic, OutpostEngineeringButtonPanel.OutpostState.available,
				OutpostEngineeringButtonPanel.OutpostState.unavailable }, outposts.outposts.Select(o => o.outpostState));
			Assert.True(outposts.activeOutpostPanel.activeSelf);
			Assert.Equal("[44,44]", outposts.outpostLocation.text);
			Assert.Equal("5", outposts.troopsStationedValue.text);
			outposts.outposts[1].button.onClick.Invoke();
			Assert.True(outposts.newOutpostPanel.activeSelf);
			// The locked slot names what unlocks it: the engineering's level and the operations research.
			outposts.outposts[2].button.onClick.Invoke();
			Assert.True(outposts.unlockOutpostPanel.activeSelf);
			Assert.Equal("Engineering Level 15", outposts.engineeringRequirementText.text);
			Assert.Equal("Outpost Depot III", outposts.researchRequirementText.text);
			// Reselects the held outpost, because the troops, help and demolish buttons used below
			// act on it.
			outposts.outposts[0].button.onClick.Invoke();

			outposts.troopsStationedInfoButton.onClick.Invoke();
			Assert.Same(outposts.outpostTroopPanel, GameStart.ShownPanel());
			Assert.Equal("5 / 500", outposts.outpostTroopPanel.troopCapacity.text);
			outposts.outpostTroopPanel.GetComponentsInChildren<Button>().Single(b => b.name == "Close Button").onClick.Invoke();
			Host.Frame();
			// Closing the troop panel returns the shown panel to the outposts panel, so the next
			// button is pressed on the right screen.
			Assert.Same(outposts, GameStart.ShownPanel());

			outposts.helpButton.onClick.Invoke();
			Assert.Same(outposts.outpostInformationPanel, GameStart.ShownPanel());
			outposts.outpostInformationPanel.closeButton.onClick.Invoke();
			Host.Frame();
			Assert.Same(outposts, GameStart.ShownPanel());

			// The player must hold exactly one outpost city; Single throws otherwise.
			City outpost = game.Player.GetCities().Single(c => c.IsOutpost());
			outposts.demolishButton.onClick.Invoke();
			Host.Frame();
			Assert.Same(hud.demolishOutpostPanel, GameStart.ShownPanel());
			hud.demolishOutpostPanel.demolishButton.onClick.Invoke();
			Assert.True(outpost.IsDemolishing());
			// On the server, the outpost city with uid 2101 gets a demolition_ts above 0 once
			// demolition has started.
			Assert.True(game.RunUntil(() => game.OnServer(player => Long(Find(player["cities"], "uid", 2101), "demolition_ts")) > 0));
		}

		[Fact]
		public void UpgradingAtOnceTakesThePremiumPriceAndOverTimeTheCostsAndABoostItemSpeedsItUp()
		{
			UIController ui = UIController.GetUIController();
			Structure headquarters = game.Home.GetStructureBySlot("slot1", 0);
			long premium = game.Player.CurrencySet.Quantity("currency1");
			// The instant price is computed from the headquarters' current level, before the
			// upgrade, so it matches what the confirm panel shows.
			long price = UpgradeUtils.GetPremiumCurrencyUpgrade(headquarters);
			game.Tap(SlotType.Headquarters, 0);
			game.Click(SlotButtonType.Upgrade, ui.baseConfirmPanel);
			// Only the end of the instant button's text is checked, where the price follows a
			// space; for a price of 120 the text must end with " 120".
			Assert.EndsWith(" " + price, ui.baseConfirmPanel.confirmInstantText.text);
			ui.baseConfirmPanel.confirmInstantButton.onClick.Invoke();

			Assert.Equal(2, headquarters.Level);
			Assert.False(headquarters.IsUpgrading());
			Assert.Equal(premium - price, game.Player.CurrencySet.Quantity("currency1"));
			// The headquarters is uid 3001 in the server state, and waiting for level 2 there
			// confirms the instant upgrade was sent.
			Assert.True(game.RunUntil(() => OnServer(3001, structure => Long(structure, "level")) == 2));

			// The headquarters' upgrade panel shows what level 2 unlocks, then its rewards: shards, alloy, boosts,
			// hero XP and the power gained.
			HeadquartersUpgradePanel upgraded = ui.mainHudPanel.headquartersUpgradePanel;
			Assert.Same(upgraded, GameStart.ShownPanel());
			// TakeLast(5) keeps the reward rows that come after the unlock rows, however many
			// unlocks level 2 lists.
			Assert.Equal(new[] { "50", "1000", "x 2", "100", "100" }, upgraded.scrollview.GetComponentsInChildren<HeadquartersUpgradeAllowanceComponent>()
				.Select(row => row.quantity.text).TakeLast(5));

			// The barracks' level 2 costs 300 food, more than the player holds: refused, nothing taken or sent.
			Structure barracks = game.Home.GetStructureBySlot("slot6", 0);
			long food = game.Player.CurrencySet.Quantity("currency4");
			game.Tap(SlotType.Barracks, 0);
			game.Click(SlotButtonType.Upgrade, ui.baseConfirmPanel);
			// Confirms the refusal reason directly: with 250 food, the barracks' level-2 cost of
			// 300 gives NotEnoughCurrency, so the confirm below must leave food and the upgrade
			// untouched.
			Assert.Equal(StructureValidationResult.NotEnoughCurrency, StructureUtils.ValidateUpgrade(game.Home, barracks, false, false));
			ui.baseConfirmPanel.confirmButton.onClick.Invoke();
			Assert.False(barracks.IsUpgrading());
			Assert.Equal(food, game.Player.CurrencySet.Quantity("currency4"));

			// The shelter's level 2 needed headquarters level 2: now it upgrades over time.
			Structure shelter = game.Home.GetStructureBySlot("slot12", 0);
			game.Tap(SlotType.Shelter, 0);
			game.Click(SlotButtonType.Upgrade, ui.baseConfirmPanel);
			ui.baseConfirmPanel.confirmButton.onClick.Invoke();
			Assert.True(shelter.IsUpgrading());
			Assert.Equal(1, shelter.Level);
			// The shelter stays at level 1 while upgrading, and the server's "upgrade_ts" for uid
			// 3005 marks the started upgrade.
			Assert.Equal(120, shelter.GetUpgradeDuration());
			Assert.True(game.RunUntil(() => OnServer(3005, structure => Long(structure, "upgrade_ts")) > 0));

			// Past the free finish, the speed-up panel's 3-minute boost item finishes it.
			SpeedUpPanel speedUp = ui.speedUpPanel;
			long boosts = game.Player.Inventory.Quantity("boost_3m");
			game.Tap(SlotType.Shelter, 0);
			game.Click(SlotButtonType.Speedup, speedUp);
			// Presses Use on each row whose item is boost_3m; that opens the panel for choosing a
			// count.
			foreach (ScrollElementShopBoost row in speedUp.ScrollView.GetComponentsInChildren<ScrollElementShopBoost>())
			{
				if (row.GetItem().Subtype == "boost_3m")
				{
					row.useButton.onClick.Invoke();
				}
			}
			// Holding several, the player picks how many to use.
			MultipleUseItemPanel use = ui.mainHudPanel.multipleItemUsePanel;
			// Runs a frame so the multiple-use panel opened by the row is up before its slider is
			// set.
			Host.Frame();
			// A slider value of 1 uses one boost, as the inventory check below confirms; that one
			// boost is enough to finish the shelter.
			use.slider.value = 1;
			use.useButton.onClick.Invoke();
			Assert.Equal(2, shelter.Level);
			Assert.False(shelter.IsUpgrading());
			Assert.Equal(boosts - 1, game.Player.Inventory.Quantity("boost_3m"));
			Assert.True(game.RunUntil(() => OnServer(3005, structure => Long(structure, "level")) == 2));
		}

		[Fact]
		public void CollectingAProducersStoredResourcesGivesThemToThePlayer()
		{
			Structure refinery = game.Home.GetStructureBySlot("slot8", 0);
			long stored = refinery.CurrencySet.Quantity("currency6");
			long alloy = game.Player.CurrencySet.Quantity("currency6");
			// The refinery must hold at least 300 alloy for the collect to be observable.
			Assert.True(stored >= 300);
			game.Tap(SlotType.Exterior, 0);
			game.Click(SlotButtonType.Collect);

			// Collecting empties the refinery's own currency set and adds all of it to the
			// player's; with 300 stored and 1000 held, the player ends with 1300.
			Assert.Equal(0, refinery.CurrencySet.Quantity("currency6"));
			Assert.Equal(alloy + stored, game.Player.CurrencySet.Quantity("currency6"));
			// On the server, the refinery (uid 3006) ends with an empty "currencies" list.
			Assert.True(game.RunUntil(() => OnServer(3006, structure => structure["currencies"].Count) == 0));

			// Nothing left: a second collect sends nothing.
			game.Click(SlotButtonType.Collect);
			Assert.Equal(alloy + stored, game.Player.CurrencySet.Quantity("currency6"));
		}

		[Fact]
		public void ABuildingsInfoPanelOpensFromItsUpgradeScreen()
		{
			UIController ui = UIController.GetUIController();
			Structure lab = game.Home.GetStructureBySlot("slot7", 0);
			game.Tap(SlotType.Interior, 0);
			game.Click(SlotButtonType.Upgrade, ui.baseConfirmPanel);
			ui.baseConfirmPanel.extendedInfoButton.onClick.Invoke();

			// The cast throws unless the shown panel is the structure info panel.
			ExtendedInfoPanelStructure info = (ExtendedInfoPanelStructure)GameStart.ShownPanel();
			Assert.Same(lab, info.structure);
			// The header ends with the lab's localized name, whatever prefix it carries.
			Assert.EndsWith(LanguageContext.GetServerLanguageEntry(lab.Name), info.headerPanelLabel.text);
		}

		[Fact]
		public void ResearchingTakesItsCostsAndRunsOneResearchAtATime()
		{
			UIController ui = UIController.GetUIController();
			ResearchOverviewPanel overview = ui.researchOverviewPanel;
			game.Tap(SlotType.Interior, 0);
			game.Click(SlotButtonType.Research, overview);
			// Tech is read after the research overview opens; scouting costs 50 of it.
			long tech = game.Player.CurrencySet.Quantity("currency3");

			overview.offensiveComponent.button.onClick.Invoke();
			Host.Frame();
			overview.offensivePanel.GetButton(ResearchType.offensive_scouting).buttonComponent.onClick.Invoke();
			Host.Frame();
			Assert.Equal(ResearchType.offensive_scouting, overview.offensivePanel.GetSelectedResearchType());
			overview.offensivePanel.bottomPanelSelected.doResearchButton.onClick.Invoke();
			// A non-null Controller shows the confirm panel was set up for this research before
			// confirm is pressed.
			Assert.NotNull(ui.baseConfirmPanel.Controller);
			ui.baseConfirmPanel.confirmButton.onClick.Invoke();

			Research scouting = game.Player.GetResearch().Get("offensivescouting");
			Assert.True(scouting.IsUpgrading());
			Assert.Equal(tech - 50, game.Player.CurrencySet.Quantity("currency3"));
			// The server marks the research as running with an "upgrade_ts" above 0.
			Assert.True(game.RunUntil(() => game.OnServer(player => Long(Find(player["research"], "subtype", "offensivescouting"), "upgrade_ts") > 0)));

			// Troop training needs scouting done: its confirm shows that research's requirement unmet.
			Assert.Same(overview.offensivePanel, GameStart.ShownPanel());
			overview.offensivePanel.GetButton(ResearchType.offensive_troop_training).buttonComponent.onClick.Invoke();
			Host.Frame();
			overview.offensivePanel.bottomPanelSelected.doResearchButton.onClick.Invoke();
			// Exactly one research requirement row is listed, the scouting that troop training
			// needs.
			Assert.Single(ui.baseConfirmPanel.complexRequirementPanel.GetComponentsInChildren<ComplexResearchRequirementPanel>());
			Assert.True(ui.baseConfirmPanel.requirementsNotMetImage.enabled);

			// A second research while one runs is refused.
			ActivityManager.Back(false);
			ActivityManager.Back(false);
			overview.operationsComponent.button.onClick.Invoke();
			Host.Frame();
			overview.operationsPanel.GetButton(ResearchType.operations_construction).buttonComponent.onClick.Invoke();
			Host.Frame();
			overview.operationsPanel.bottomPanelSelected.doResearchButton.onClick.Invoke();
			ui.baseConfirmPanel.confirmButton.onClick.Invoke();
			// The refused research is never created in the client's research set, so Get returns
			// null.
			Assert.Null(game.Player.GetResearch().Get("operationsconstruction"));
		}

		[Fact]
		public void TrainingUnitsQueuesThemForTheirCosts()
		{
			UnitProductionPanel production = UIController.GetUIController().mainHudPanel.productionPanel;
			game.Tap(SlotType.Barracks, 0);
			game.Click(SlotButtonType.Train, production);
			string name = LanguageContext.GetServerLanguageEntry("tier_1_light_infantry");
			foreach (UnitPanel unitPanel in production.scrollView.GetComponentsInChildren<UnitPanel>(true))
			{
				if (unitPanel.unitName.text == name)
				{
					unitPanel.selectButton.onClick.Invoke();
				}
			}
			TroopBuildingPanel training = production.troopBuildingPanel;
			long food = game.Player.CurrencySet.Quantity("currency4");
			// Half the slider trains half the allowed amount, which keeps the cost within the food
			// held.
			training.trainingSlider.value = 0.5f;
			training.standardTrainButton.onClick.Invoke();

			ProductionQueue queue = game.Home.GetProductionQueue("infantry");
			long queued = queue.CalculateUnitCount("tier_1_light_infantry");
			Assert.True(queued > 0);
			// Light infantry costs 10 food each; for example, 12 queued takes 120 food.
			Assert.Equal(food - 10 * queued, game.Player.CurrencySet.Quantity("currency4"));
			Assert.True(game.RunUntil(() => ServerQueued("infantry", "tier_1_light_infantry") == queued));
		}

		[Fact]
		public void HealingInTheMedicalBayQueuesItsWoundedUnits()
		{
			MedicalBayPanel medicalBay = UIController.GetUIController().mainHudPanel.medicalBayPanel;
			// The medical bay is the Interior plot at position 1, keyed "slot7" with position 1.
			Structure structure = game.Home.GetStructureBySlot("slot7", 1);
			long wounded = structure.GetTotalUnitCount();
			Assert.True(wounded > 0);
			game.Tap(SlotType.Interior, 1);
			game.Click(SlotButtonType.Heal, medicalBay);
			// Queue All selects every wounded unit, so healing empties the bay into the "hospital"
			// production queue.
			medicalBay.queueAllButton.onClick.Invoke();
			medicalBay.healButton.onClick.Invoke();

			Assert.Equal(0, structure.GetTotalUnitCount());
			Assert.Equal(wounded, game.Home.GetProductionQueue("hospital").CalculateUnitCount("tier_1_light_infantry"));
			Assert.True(game.RunUntil(() => ServerQueued("hospital", "tier_1_light_infantry") == wounded));
		}

		[Fact]
		public void ShelteringUnitsMovesThemIntoTheShelterAndBack()
		{
			ShelterPanel panel = UIController.GetUIController().mainHudPanel.shelterPanel;
			// Assert.Single returns the one protect panel on the container and fails if there is
			// none or more than one.
			ShelterProtectPanel protect = Assert.Single(panel.protectTroopsContainer.GetComponents<ShelterProtectPanel>());
			ShelterRecallPanel recall = Assert.Single(panel.recallTroopsContainer.GetComponents<ShelterRecallPanel>());
			Structure shelter = game.Home.GetStructureBySlot("slot12", 0);
			long inCity = game.Home.GetUnitCountByUnit("tier_1_light_infantry");
			Assert.True(inCity > 0);

			game.Tap(SlotType.Shelter, 0);
			game.Click(SlotButtonType.Shelter, panel);
			protect.fillButton.onClick.Invoke();
			protect.moveTroopsButton.onClick.Invoke();
			// Fill selects every light infantry in the city, so all of them move into the shelter
			// and none remain outside.
			Assert.Equal(inCity, shelter.GetTotalUnitCount());
			Assert.Equal(0, game.Home.GetUnitCountByUnit("tier_1_light_infantry"));
			// The server's shelter (uid 3005) holds a single "units" entry, because only one unit
			// type was moved.
			Assert.True(game.RunUntil(() => OnServer(3005, structure => structure.ContainsKey("units") && structure["units"].Count == 1)));

			panel.recallTab.GetButton().onClick.Invoke();
			Host.Frame();
			// Empty selects all sheltered units for recall, returning the city's count to what it
			// was before sheltering.
			recall.emptyButton.onClick.Invoke();
			recall.moveTroopsButton.onClick.Invoke();
			Assert.Equal(0, shelter.GetTotalUnitCount());
			Assert.Equal(inCity, game.Home.GetUnitCountByUnit("tier_1_light_infantry"));
			Assert.True(game.RunUntil(() => OnServer(3005, structure => structure["units"].Count == 0)));
		}

		[Fact]
		public void RecallingUnitsStationedWithAnAllyBringsThemHome()
		{
			SecurityStationPanel panel = UIController.GetUIController().mainHudPanel.reinforcementsPanel;
			long inCity = game.Home.GetUnitCountByUnit("tier_1_light_infantry");
			game.Tap(SlotType.Interior, 5);
			game.Click(SlotButtonType.Reinforcements, panel);
			panel.donatedTroopsButton.onClick.Invoke();
			ComponentPanelDonatedTroopHeader station = panel.spawnArea.GetComponentInChildren<ComponentPanelDonatedTroopHeader>();
			// The ally's station holds 5 light infantry, and recalling them adds exactly those 5
			// to the city.
			Assert.Equal(5, station.GetUnits()[0].Quantity);
			station.recallButton.onClick.Invoke();

			Assert.Empty(game.Player.stationedUnits);
			Assert.Equal(inCity + 5, game.Home.GetUnitCountByUnit("tier_1_light_infantry"));
			// The server's "_stationed_units" list is empty once the recall has been applied.
			Assert.True(game.RunUntil(() => game.OnServer(player => player["_stationed_units"].Count == 0)));
		}
	}
}
