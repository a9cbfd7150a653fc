/*
 * Plays the hero, item, store, inventory and shop screens through their buttons, then checks both
 * the client's model and the player's state on the server, read under its lock. Each test opens
 * its screens with the HeroScreens helpers; Click pumps the game for 0.2 after every tap. RunUntil
 * then waits for the server to show the action, and quantities are compared on both sides. As an
 * IClassFixture, one HeroGameFixture and so one player serve every test here, so most tests read
 * their starting counts first and assert on differences. Real-money purchases go through
 * PurchasingManager and StandInStore: a product is paid only after PayNextPurchase names it.
 */
using System;
using System.Linq;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Activity;
using LitJson;
using MeltaTro.Data;
using MeltaTro.UI;
using Scripts.Purchasing;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Darkzone.Tests.Hero
{
	/// <summary>
	/// Heroes, items, the inventory and the item store, as the player meets them.
	/// </summary>
	public class HeroTests : HeroScreens, IClassFixture<HeroGameFixture>
	{
		/// <summary>
		/// The base constructor closes up to ten activities a previous test left open, so each test
		/// starts from the HUD.
		/// </summary>
		public HeroTests(HeroGameFixture game) : base(game)
		{
		}

		[Fact]
		public void AnItemBoughtInTheStoreIsPaidInPremiumCurrencyAndJoinsTheInventory()
		{
			// OpenStore taps the HUD's items button and then the speedups category, and returns
			// the row whose name reads Boost 3M.
			ScrollElementShopExpanded row = OpenStore(items => items.speedUpButton, "Boost 3M");
			int held = game.Player.Inventory.Quantity("boost_3m");
			long premium = Premium;

			Click(row.buyButton);

			// The server's count is awaited first; the client's inventory and premium currency
			// must then match it, with Boost 3M costing 10 premium.
			Assert.True(game.RunUntil(() => ServerItems("boost_3m") == held + 1));
			Assert.Equal(held + 1, game.Player.Inventory.Quantity("boost_3m"));
			Assert.Equal(premium - 10, Premium);
			Assert.Equal(premium - 10, ServerCurrency("currency1"));
		}

		[Fact]
		public void TheInventoryListsItemsByCategoryAndAnAntiScoutItemUsedThereHidesTheHome()
		{
			InventoryPanel inventory = OpenInventory(c => c.speedUpButton);
			ScrollElementInventory boost = Row<ScrollElementInventory>(inventory, r => r.GetItem(), "boost_3m");
			// antiscout_1d belongs to the war tab, so the speedups tab must not list it.
			Assert.Null(Row<ScrollElementInventory>(inventory, r => r.GetItem(), "antiscout_1d"));
			// A speedup is used on a queue, not from the inventory: its use button only explains that.
			Click(boost.useButton);
			// The lite panel is the explanation the use button shows instead of using the speedup.
			Assert.True(boost.litePanel.gameObject.activeSelf);

			Click(inventory.GetComponentInChildren<InventoryCategoryPanel>().warButton.button);
			Assert.Null(Row<ScrollElementInventory>(inventory, r => r.GetItem(), "boost_3m"));
			Click(Row<ScrollElementInventory>(inventory, r => r.GetItem(), "antiscout_1d").useButton);

			// The home city is found on the server by its uid; Server returns 0 while
			// antiscout_until_ts is absent, so a value above 0 shows the item took effect.
			long homeUid = game.Player.GetHome().GetUniqueId();
			Assert.True(game.RunUntil(() => Server(p => p["cities"].Cast<JsonData>().First(c => (int)c["uid"] == homeUid)["antiscout_until_ts"]) > 0));
			Assert.True(game.Player.GetHome().HasAntiScout());
			Assert.Equal(0, game.Player.Inventory.Quantity("antiscout_1d"));
			Assert.Equal(0, ServerItems("antiscout_1d"));
			// With none left, the item's row leaves the war tab's list.
			Assert.Null(Row<ScrollElementInventory>(inventory, r => r.GetItem(), "antiscout_1d"));
		}

		[Fact]
		public void GearIsEquippedFromTheInventoryAndUnequippedFromItsView()
		{
			InventoryPanel inventory = OpenInventory(c => c.gearButton);
			MeltaTro.Data.Hero hero = game.Player.GetHero();
			// The server's equipped count is wrapped in JsonData so Server can read it as a
			// number.
			Func<long> serverEquipped = () => Server(p => new JsonData(OwnHero(p)["equipped"].Count));
			int held = game.Player.Inventory.Quantity("gear_helmet_1");

			Click(Row<ComponentGearPanel>(inventory, r => r.Gear, "gear_helmet_1").equipButton);

			Assert.True(game.RunUntil(() => serverEquipped() == 1));
			Assert.Contains(hero.equipped, g => g.Subtype == "gear_helmet_1");
			Assert.Equal(held - 1, game.Player.Inventory.Quantity("gear_helmet_1"));
			Assert.Equal(held - 1, ServerItems("gear_helmet_1"));

			// The worn helmet's row hides its equip button; unequipping goes through its view
			// window instead.
			ComponentGearPanel worn = inventory.scrollView.GetComponentsInChildren<ComponentGearPanel>().First(r => hero.equipped.Contains(r.Gear));
			Assert.False(worn.equipButton.gameObject.activeSelf);
			Click(worn.viewButton);
			Click(Hud.viewGearPanel.UnequipButton);

			Assert.True(game.RunUntil(() => serverEquipped() == 0));
			// Unequipping brings the helmet count back to where it started, on both sides.
			Assert.Empty(hero.equipped);
			Assert.Equal(held, game.Player.Inventory.Quantity("gear_helmet_1"));
			Assert.Equal(held, ServerItems("gear_helmet_1"));
		}

		[Fact]
		public void ASkillPointRaisesTheHerosSkillUntilThePointsRunOutAndAResetItemGivesThemBack()
		{
			Click(Hud.GetCurrentHUD().heroHUDPanel.GetComponent<Button>());
			Click(Hud.heroPanel.mainPanel.facilityContainer.heroSkillsButton);
			HeroSkillPanel panel = Hud.heroPanel.heroSkillPanel;
			Click(panel.GetComponentsInChildren<HeroSkillButton>().First(b => b.GetHeroSkillType() == HeroSkillType.troop_production_1).GetComponent<Button>());
			MeltaTro.Data.Hero hero = game.Player.GetHero();
			// points is the general pool before any spend; level reads 0 while the hero has no
			// entry for the skill.
			int points = hero.GetAvailableSkillPoints(HeroSkillCategoryType.General);
			Func<int> level = () => hero.GetSkills().FirstOrDefault(s => s.Subtype == "hero_skill_troop_production_1")?.Level ?? 0;
			int before = level();

			Click(panel.selectedPanelAdd1PointButton);

			Assert.True(game.RunUntil(() => Server(p => Entry(OwnHero(p)["skills"], "hero_skill_troop_production_1")?["level"]) == before + 1));
			Assert.Equal(before + 1, level());
			Assert.Equal((points - 1).ToString(), panel.remainingSkillPoints.text);

			// Max spends every point left, and the extra 1-point tap after it must change nothing.
			// E.g. with 5 points at level 0: the first tap made level 1, max adds the other 4, and
			// the last tap finds none, ending at level 5.
			Click(panel.selectedPanelAddMaxPointButton);
			Click(panel.selectedPanelAdd1PointButton);
			// Nothing new is expected to happen here, so the game is pumped for a fixed time
			// instead of waiting on a condition.
			game.RunUntil(() => false, 0.5);
			Assert.Equal(0, hero.GetAvailableSkillPoints(HeroSkillCategoryType.General));
			Assert.Equal(before + points, level());
			Assert.Equal(before + points, Server(p => Entry(OwnHero(p)["skills"], "hero_skill_troop_production_1")?["level"]));

			int resets = game.Player.Inventory.Quantity("hero_skill_reset");
			Click(panel.skillResetButton);
			// The reset window's item button pays with a held hero_skill_reset; all points spent
			// on the skill come back to the general pool.
			Click(panel.resetPanel.itemHaveButton);

			Assert.True(game.RunUntil(() => Server(p => Entry(OwnHero(p)["skills"], "hero_skill_troop_production_1")?["level"]) == 0));
			Assert.Equal(0, level());
			Assert.Equal(before + points, hero.GetAvailableSkillPoints(HeroSkillCategoryType.General));
			Assert.Equal(resets - 1, game.Player.Inventory.Quantity("hero_skill_reset"));
			Assert.Equal(resets - 1, ServerItems("hero_skill_reset"));
		}

		/// <summary>
		/// Taps a purchase's buy button and waits for the store's answer: the billing stand-in's unpaid refusal.
		/// </summary>
		private void AssertPaymentDeclined(Button buy)
		{
			// failure stays null until OnBuyFailed fires; the handler is detached once it has an
			// answer, so it no longer captures later purchases in this fixture.
			PurchaseFailureReason? failure = null;
			PurchasingManager.BuyFailed failed = (subtype, reason) => failure = reason;
			PurchasingManager.instance.OnBuyFailed += failed;
			Click(buy);
			Assert.True(game.RunUntil(() => failure != null));
			PurchasingManager.instance.OnBuyFailed -= failed;
			Assert.Equal(PurchaseFailureReason.PaymentDeclined, failure);
		}

		[Fact]
		public void APremiumPackIsGrantedOnlyWhenTheStoreTakesThePayment()
		{
			// The premium currency HUD button opens the shop, whose normal container holds the
			// purchase rows.
			Click(Hud.premiumCurrencyHUDPanel.GetComponent<Button>());
			ShopPurchaseBaseComponent row = Hud.shopPanel.normalContainer.GetComponentsInChildren<ShopPurchaseBaseComponent>()
				.First(r => r.productName.text == "SHARD PACK 1");
			Assert.Equal("+ Basic Alliance Cache", row.allianceText.text);
			long premium = Premium;

			// Billing answers unpaid: the store's failure comes back and nothing is granted.
			AssertPaymentDeclined(row.buyButton);
			// After the declined payment the buy button is usable again, and premium is unchanged
			// on both sides.
			Assert.True(row.buyButton.interactable);
			Assert.Equal(premium, Premium);
			Assert.Equal(premium, ServerCurrency("currency1"));

			// Only this next purchase of the shard pack is paid, so the second tap grants it: 100
			// premium, seen on the server first and then on the client.
			StandInStore.PayNextPurchase(Shop.ProductPrefix + "shard_pack_1");
			Click(row.buyButton);

			Assert.True(game.RunUntil(() => ServerCurrency("currency1") == premium + 100));
			Assert.True(game.RunUntil(() => Premium == premium + 100));
		}

		[Fact]
		public void GearIsUpgradedWithItsComponentsThenDisassembledForAQuarterOfThem()
		{
			InventoryPanel inventory = OpenInventory(c => c.gearButton);
			// Sums helmet quantities at one gear level on the server, since each level is its own
			// item entry.
			Func<int, long> serverHelmets = level => Server(p => new JsonData(p["items"].Cast<JsonData>()
				.Where(i => (string)i["subtype"] == "gear_helmet_1" && (int)i["level"] == level).Sum(i => (int)i["quantity"])));
			long helmets = serverHelmets(0);
			int steel = game.Player.Inventory.Quantity("crafting_steel");
			Click(Row<ComponentGearPanel>(inventory, r => r.Gear, "gear_helmet_1").viewButton);

			// The upgrade turns one level-0 helmet into a level-1 one and takes 4 crafting steel,
			// on both sides.
			Click(Hud.viewGearPanel.upgradeButton);

			Assert.True(game.RunUntil(() => serverHelmets(1) == 1));
			Assert.Equal(helmets - 1, serverHelmets(0));
			Assert.NotNull(game.Player.Inventory.Get("gear_helmet_1", 1));
			Assert.Equal(steel - 4, game.Player.Inventory.Quantity("crafting_steel"));
			Assert.Equal(steel - 4, ServerItems("crafting_steel"));

			// Level 2 takes 8 steel and a scope, more than the player holds: the upgrade is refused.
			Click(Hud.viewGearPanel.backButton);
			// The gear tab is tapped again before the level-1 helmet's row is looked up.
			Click(inventory.GetComponentInChildren<InventoryCategoryPanel>().gearButton.button);
			Click(inventory.scrollView.GetComponentsInChildren<ComponentGearPanel>().First(r => r.Gear.Level == 1).viewButton);
			Click(Hud.viewGearPanel.upgradeButton);
			// The refusal changes nothing to wait on, so the game is pumped for a fixed time
			// before the counts are checked.
			game.RunUntil(() => false, 0.3);
			Assert.Equal(1, serverHelmets(1));
			Assert.Equal(0, serverHelmets(2));

			// Disassembly is confirmed in its own panel; the level-1 helmet is gone and 2 steel
			// come back.
			Click(Hud.viewGearPanel.disassembleButton);
			Click(Hud.viewGearPanel.disassemblePanel.disassembleButton);

			Assert.True(game.RunUntil(() => serverHelmets(1) == 0));
			Assert.Null(game.Player.Inventory.Get("gear_helmet_1", 1));
			Assert.Equal(steel - 4 + 2, game.Player.Inventory.Quantity("crafting_steel"));
			Assert.Equal(steel - 4 + 2, ServerItems("crafting_steel"));
		}

		[Fact]
		public void AnEnemyHeroOfLevel30IsExecutedForLootAndAYoungerOneCanOnlyBeReleased()
		{
			// TapPlot taps the containment structure's harvest slot, which must open the
			// containment panel.
			Missions.MissionsTests.TapPlot(StructureType.Containment, SlotButtonType.Harvest);
			Assert.Same(Hud.containmentPanel, GameStart.ShownPanel());
			// A captive's row is found by the last word of its name label.
			Func<string, ComponentPanelCapturedHero> row = name => Hud.containmentPanel.scrollviewTransform
				.GetComponentsInChildren<ComponentPanelCapturedHero>().FirstOrDefault(r => r.heroNameLabel.text.EndsWith(" " + name));
			Func<long> prisoners = () => Server(p => new JsonData(p["cities"][0]["structures"].Cast<JsonData>()
				.First(s => (string)s["subtype"] == "hostilecontainment")["heroes"].Count));
			long held = prisoners();
			int steel = game.Player.Inventory.Quantity("crafting_steel");

			// The Scout's execution must be refused: after a fixed wait the prisoner count and its
			// row are unchanged.
			Click(row("Scout").killButton);
			game.RunUntil(() => false, 0.3);
			Assert.Equal(held, prisoners());
			Assert.NotNull(row("Scout"));

			// The Raider's execution removes one prisoner and gives 3 crafting steel, shown in the
			// reward panel as x3.
			Click(row("Raider").killButton);
			Assert.True(game.RunUntil(() => prisoners() == held - 1));
			Assert.True(game.RunUntil(() => game.Player.Inventory.Quantity("crafting_steel") == steel + 3));
			Assert.DoesNotContain(game.Player.GetCapturedHeroes(), h => h.Name == "Raider");
			HeroExecutionRewardPanel reward = Hud.containmentPanel.heroExecutionRewardPanel;
			Assert.Same(reward, GameStart.ShownPanel());
			Assert.Equal("x3", reward.itemQuantity.text);
			Click(reward.GetComponentsInChildren<Button>().First(b => b.name == "Close Button"));
			// Closing the reward panel returns to the containment panel.
			Assert.Same(Hud.containmentPanel, GameStart.ShownPanel());

			// a captive is renamed with a rename item bought in its rename window
			Click(row("Scout").renameButton);
			HeroRenamePanel rename = Hud.containmentPanel.heroRenamePanel;
			HeroRenameItem renameItem = rename.renamePanel.GetComponent<HeroRenameItem>();
			rename.heroNameInput.text = "Ghost";
			// The rename item is bought from the rename window itself, then used to apply the
			// typed name.
			Click(renameItem.buyItemRenameButton);
			Assert.True(game.RunUntil(() => ServerItems("hero_rename") == 1));
			Click(renameItem.useItemRenameButton);
			Assert.True(game.RunUntil(() => row("Ghost") != null));
			Assert.Equal(0, ServerItems("hero_rename"));
			// The client and server stayed in step through the rename, and the server keeps the
			// new name.
			Assert.Empty(game.Desyncs);
			lock (game.Server.State.Lock)
				Assert.Equal("Ghost", (string)game.Server.State.Player["cities"][0]["structures"].Cast<JsonData>()
					.First(s => (string)s["subtype"] == "hostilecontainment")["heroes"][0]["name"]);

			Click(row("Ghost").releaseButton);
			// held - 2 counts both the Raider executed and the Ghost released.
			Assert.True(game.RunUntil(() => prisoners() == held - 2));
			Assert.Empty(game.Player.GetCapturedHeroes());
			Assert.Null(row("Ghost"));
		}

		[Fact]
		public void AChestShowsTheChancesOfItsContentsAndOpenedGivesOneOfThem()
		{
			// The row must be a loot box row; its chance button lists each content with its odds,
			// compared from the word Crafting on so anything before it in the label is ignored.
			ScrollElementShopLootBox chest = Assert.IsType<ScrollElementShopLootBox>(OpenStore(items => items.bundlesButton, "Bundle Crafting Loot"));
			Click(chest.GetComponentsInChildren<Button>().First(b => b.name == "Chance Button"));
			Assert.Equal(new[] { "Crafting Steel (75%)", "Crafting Scope (25%)" }, Hud.LootBoxPercentageInformationPanel.contentsList
				.GetComponentsInChildren<RewardItemPanel>().Select(r => r.rewardText.text.Substring(r.rewardText.text.IndexOf("Crafting"))));

			InventoryPanel inventory = OpenInventory(c => c.bundlesButton);
			int chests = game.Player.Inventory.Quantity("bundle_crafting_loot");
			long steel = ServerItems("crafting_steel"), scopes = ServerItems("crafting_scope");

			ScrollElementInventoryLootBox row = Row<ScrollElementInventoryLootBox>(inventory, r => r.GetItem(), "bundle_crafting_loot");
			// Ending the edit with 5 sets the field back to 1, so one chest is opened.
			row.itemValueInput.text = "5";
			row.itemValueInput.onEndEdit.Invoke(row.itemValueInput.text);
			Assert.Equal("1", row.itemValueInput.text);
			Click(row.useButton);

			Assert.True(game.RunUntil(() => Hud.lootBoxRewardPanel.itemPanel.GetComponentsInChildren<BundleContentsComponent>(true).Length == 1));
			Assert.Equal(chests - 1, ServerItems("bundle_crafting_loot"));
			Assert.Equal(chests - 1, game.Player.Inventory.Quantity("bundle_crafting_loot"));
			// Exactly one outcome must hold, as the two comparisons are joined by ^: either 2 more
			// steel or 1 more scope, never both.
			Assert.True(ServerItems("crafting_steel") == steel + 2 ^ ServerItems("crafting_scope") == scopes + 1);
			Assert.Equal(ServerItems("crafting_steel"), game.Player.Inventory.Quantity("crafting_steel"));
			Assert.Equal(ServerItems("crafting_scope"), game.Player.Inventory.Quantity("crafting_scope"));
		}

		[Fact]
		public void ACombatBoostIsUsedFromTheBuffsWindowAndAnotherBoughtThere()
		{
			Click(Hud.GetCurrentHUD().buffsHUDPanel.GetComponent<Button>());
			// The number of active buff rows is read now, to compare with after the boost is used.
			int rows = Hud.buffPanel.buffsTransform.GetComponentsInChildren<BuffScrollElement>().Length;
			Click(Hud.buffPanel.moreBuffsButton);
			BuffPurchaseScrollElement boost = Hud.buffPanel.buffPurchasePanel.scrollview.GetComponentsInChildren<BuffPurchaseScrollElement>()
				.First(e => e.Item.Subtype == "combat_attack_boost_12h");
			long premium = Premium;

			Click(boost.useButton);

			Assert.True(game.RunUntil(() => ServerItems("combat_attack_boost_12h") == 0));
			Assert.Equal(0, game.Player.Inventory.Quantity("combat_attack_boost_12h"));
			// the server keeps the boost's buffs as the client has them, for the next load
			Buff[] buffs = game.Player.GetBuffManager().GetBuffs().Where(b => b.Source == (int)BuffSourceType.Item).ToArray();
			Assert.Contains(buffs, b => b.Subtype == "structure_attack_modifier");
			lock (game.Server.State.Lock)
			{
				JsonData kept = game.Server.State.Player["buffs"];
				Assert.Equal(buffs.Select(b => b.Subtype).OrderBy(b => b), kept.Cast<JsonData>().Select(b => (string)b["subtype"]).OrderBy(b => b));
				// Each server expiry must lie within 2 of the client's ExpireTime for the same
				// subtype.
				Assert.All(kept.Cast<JsonData>(), b => Assert.InRange((long)b["expire_ts"] - buffs.First(c => c.Subtype == (string)b["subtype"]).ExpireTime, -2, 2));
			}

			// None left: the row offers to buy one.
			Assert.True(boost.getButton.gameObject.activeSelf);
			// The get button buys one boost for 50 premium and the row's use button comes back.
			Click(boost.getButton);

			Assert.True(game.RunUntil(() => ServerItems("combat_attack_boost_12h") == 1));
			Assert.Equal(1, game.Player.Inventory.Quantity("combat_attack_boost_12h"));
			Assert.Equal(premium - 50, Premium);
			Assert.Equal(premium - 50, ServerCurrency("currency1"));
			Assert.True(boost.useButton.gameObject.activeSelf);

			// the device's back key (BaseInputController) goes back to the buffs window
			ActivityManager.Back();
			game.RunUntil(() => false, 0.2);
			// With the boost active, the buffs window lists more rows than before.
			Assert.True(Hud.buffPanel.buffsTransform.GetComponentsInChildren<BuffScrollElement>().Length > rows);
		}

		[Fact]
		public void VipPointsBoughtAndUsedInTheStoreRaiseTheVipLevelWithItsReward()
		{
			// Buying costs 20 premium; using the points lifts the player to VIP level 1.
			ScrollElementShopExpanded row = OpenStore(items => items.specialButton, "Vip Points 150");
			long premium = Premium;
			Click(row.buyButton);
			Assert.True(game.RunUntil(() => ServerItems("vip_points_150") == 1));

			Click(row.useButton);

			Assert.True(game.RunUntil(() => Server(p => p["vip_points"]) == 150));
			Assert.Equal(150, game.Player.VipPoints);
			Assert.Equal(1, game.Player.GetDisplayVipLevel());
			Assert.Equal(0, game.Player.Inventory.Quantity("vip_points_150"));
			// Premium ends 20 lower for the item, then 10 higher from the new level's reward.
			Assert.Equal(premium - 20 + 10, Premium);
			Assert.Equal(premium - 20 + 10, ServerCurrency("currency1"));

			// the store closed, the HUD's VIP button opens the VIP window on the new level, after its first-time tutorial
			Click(Hud.itemsPanel.itemsCategoryPanel.closeButton);
			Click(Hud.GetCurrentHUD().vipHUDPanel.GetComponent<Button>());
			// The first tap on the VIP button shows its tutorial before the VIP window.
			TutorialBaseUIPanel tutorial = UIController.GetUIController().tutorialController.tutorial11VIPPanel;
			Assert.Same(tutorial, GameStart.ShownPanel());
			Click(tutorial.GetComponentsInChildren<Button>().First(b => b.name == "Close Button"));
			Assert.Same(Hud.vipPanel, GameStart.ShownPanel());
			Assert.Equal("1", Hud.vipPanel.vipLevel.text);
			Assert.Equal("150", Hud.vipPanel.currentVipPoints.text);
		}

		[Fact]
		public void AnEnergyItemBoughtInTheHerosWindowRestoresTheHerosEnergy()
		{
			Click(Hud.GetCurrentHUD().heroHUDPanel.GetComponent<Button>());
			// The hero window's energy button opens a panel offering a single item row.
			Click(Hud.heroPanel.mainPanel.addHeroEnergyButton);
			HeroAddEnergyPanel panel = Hud.heroPanel.heroAddEnergyPanel;
			ScrollElementShopExpanded row = panel.componentPanelOffset.GetComponentsInChildren<ScrollElementShopExpanded>().Single();
			Assert.Equal("Hero Energy 100", row.itemName.text);
			long energy = game.Player.GetHero().Energy;

			Click(row.buyButton);
			Assert.True(game.RunUntil(() => ServerItems("hero_energy_100") == 1));
			Click(row.useButton);

			Assert.True(game.RunUntil(() => Server(p => OwnHero(p)["energy"]) == energy + 100));
			Assert.Equal(energy + 100, game.Player.GetHero().Energy);
			// The energy label reads current energy, a slash, then the maximum.
			Assert.StartsWith((energy + 100) + "/", panel.energyValue.text);
			Assert.Equal(0, ServerItems("hero_energy_100"));
		}

		[Fact]
		public void TheEnergyItemLeftInTheStoreAfterTwoUsedTogetherIsNotUsedAsTwo()
		{
			ScrollElementShopExpanded row = OpenStore(items => items.heroButton, "Hero Energy 100");
			// Three buys, one tap each, so three are held before any is used.
			for (int i = 0; i < 3; i++)
				Click(row.buyButton);
			Assert.True(game.RunUntil(() => ServerItems("hero_energy_100") == 3));
			long energy = game.Player.GetHero().Energy;
			Click(row.useButton);
			// The multiple-use panel's slider picks how many to use; 2 gives 200 energy.
			Hud.multipleItemUsePanel.slider.value = 2;
			Click(Hud.multipleItemUsePanel.useButton);
			Assert.True(game.RunUntil(() => Server(p => OwnHero(p)["energy"]) == energy + 200));

			// The row's task still holds the two picked: with one left it is refused, no energy given.
			Click(row.useButton);
			Assert.Equal(energy + 200, game.Player.GetHero().Energy);
			Assert.Equal(1, game.Player.Inventory.Quantity("hero_energy_100"));
			// The refusal shows as a notification box.
			Assert.IsType<NotificationBox>(GameStart.ShownPanel());

			// The hero's energy window uses it.
			ActivityManager.Back();
			// The store is closed and the hero window reopened to use the last item from its
			// energy panel.
			Click(Hud.itemsPanel.itemsCategoryPanel.closeButton);
			Click(Hud.GetCurrentHUD().heroHUDPanel.GetComponent<Button>());
			Click(Hud.heroPanel.mainPanel.addHeroEnergyButton);
			Click(Hud.heroPanel.heroAddEnergyPanel.componentPanelOffset.GetComponentsInChildren<ScrollElementShopExpanded>().Single().useButton);
			Assert.True(game.RunUntil(() => Server(p => OwnHero(p)["energy"]) == energy + 300));
			Assert.Equal(energy + 300, game.Player.GetHero().Energy);
			Assert.Equal(0, ServerItems("hero_energy_100"));
		}

		[Fact]
		public void TheHerosAvatarIsChangedWithTheAvatarItemBoughtInTheEditWindow()
		{
			Click(Hud.GetCurrentHUD().heroHUDPanel.GetComponent<Button>());
			Click(Hud.heroPanel.overviewPanel.heroEditButton);
			HeroEditPanel edit = Hud.heroPanel.heroEditPanel;
			HeroChangeItem change = edit.heroChangePanel.GetComponent<HeroChangeItem>();
			// Avatar 3 is selected first, so the change item applies it.
			Click(edit.heroAvatarTransform.GetComponentsInChildren<ComponentPanelHeroAvatar>().Single(a => a.HeroAvatarId == 3).selectionButton);

			Click(change.buyItemChangeButton);
			Assert.True(game.RunUntil(() => ServerItems("hero_icon") == 1));
			Click(change.useItemChangeButton);

			Assert.True(game.RunUntil(() => Server(p => OwnHero(p)["icon"]) == 3));
			Assert.Equal(3, game.Player.GetHero().Icon);
			Assert.Equal(0, ServerItems("hero_icon"));
			// Once the avatar changes, the edit panel is no longer the one shown.
			Assert.NotSame(edit, GameStart.ShownPanel());
		}

		[Fact]
		public void ABundlesRowOffersItsWholeContentsWhoseBuyIsRefusedUnpaid()
		{
			Click(Hud.premiumCurrencyHUDPanel.GetComponent<Button>());
			ShopPurchaseBundleComponent bundle = Hud.shopPanel.normalContainer.GetComponentsInChildren<ShopPurchaseBundleComponent>()
				.First(r => r.productName.text == "SUPPLY BUNDLE");
			// The row lists 5 contents and its view-more label reads + 2 More; the contents panel
			// then lists all 8.
			Assert.Equal(5, bundle.listObject.GetComponentsInChildren<ShopItemData>().Length);
			Assert.Equal("+ 2 More", bundle.viewMoreButtonLabel.text);
			Click(bundle.viewMoreButton);
			BundleContentsPanel contents = Hud.shopPanel.bundleContentsPanel;
			Assert.Same(contents, GameStart.ShownPanel());
			Assert.Equal(8, contents.scrollview.GetComponentsInChildren<BundleContentsComponent>().Length);
			long premium = Premium;

			AssertPaymentDeclined(contents.buyButton);
			// After the refusal the shop is shown again and premium is unchanged.
			Assert.Same(Hud.shopPanel, GameStart.ShownPanel());
			Assert.Equal(premium, Premium);
			Assert.Equal(premium, ServerCurrency("currency1"));
		}

		[Fact]
		public void ASaleShowsItsBundleFirstInTheShopAndLeavesItOnceBought()
		{
			Click(Hud.premiumCurrencyHUDPanel.GetComponent<Button>());
			ShopPurchaseBundleComponent bundle = Assert.IsType<ShopPurchaseBundleComponent>(
				Hud.shopPanel.normalContainer.GetComponentsInChildren<ShopPurchaseBaseComponent>()[0]);
			Assert.Equal("STARTER PACK", bundle.productName.text);
			Assert.Equal(2, bundle.listObject.GetComponentsInChildren<ShopItemData>().Length);
			long premium = Premium;
			int boosts = game.Player.Inventory.Quantity("boost_3m");

			StandInStore.PayNextPurchase(Shop.ProductPrefix + "starter_pack");
			Click(bundle.buyButton);

			// The paid starter pack gives 200 premium and 5 Boost 3M on both sides, and its row
			// then leaves the shop.
			Assert.True(game.RunUntil(() => Premium == premium + 200));
			Assert.Equal(premium + 200, ServerCurrency("currency1"));
			Assert.Equal(boosts + 5, game.Player.Inventory.Quantity("boost_3m"));
			Assert.Equal(boosts + 5, ServerItems("boost_3m"));
			Assert.DoesNotContain(Hud.shopPanel.normalContainer.GetComponentsInChildren<ShopPurchaseBaseComponent>(), r => r.productName.text == "STARTER PACK");
		}

		[Fact]
		public void ASecondCombatBoostUsedWhileTheFirstRunsIsTimedToTheLaterExpiry()
		{
			Click(Hud.GetCurrentHUD().buffsHUDPanel.GetComponent<Button>());
			Click(Hud.buffPanel.moreBuffsButton);
			BuffPurchaseScrollElement boost = Hud.buffPanel.buffPurchasePanel.scrollview.GetComponentsInChildren<BuffPurchaseScrollElement>()
				.First(e => e.Item.Subtype == "combat_attack_boost_12h");
			// Two rounds: each buys a boost only when none is held, then uses it, so the second
			// use lands while the first buff still runs.
			for (int i = 0; i < 2; i++)
			{
				if (boost.getButton.gameObject.activeSelf)
				{
					Click(boost.getButton);
					Assert.True(game.RunUntil(() => ServerItems("combat_attack_boost_12h") == 1));
				}
				Click(boost.useButton);
				Assert.True(game.RunUntil(() => ServerItems("combat_attack_boost_12h") == 0));
			}

			// the stacked buff ends when its timer completes, at its new expiry
			Buff buff = game.Player.GetBuffManager().GetBuffs().Single(b => b.Subtype == "structure_attack_modifier" && b.Source == (int)BuffSourceType.Item);
			// The stacked buff's timer must complete exactly at the buff's ExpireTime.
			Assert.Contains(TimerManager.Instance().GetTimers().OfType<GenericTimer>(), t => t.GetCompletionTime() == buff.ExpireTime);
		}

		[Fact]
		public void TheItemStoreHeaderNamesTheChosenCategory()
		{
			OpenStore(items => items.heroButton, "Hero Energy 100");
			// The header names the category chosen when the store was opened.
			Assert.Equal("Item Store - Hero", Hud.itemsPanel.itemsCategoryPanel.panelHeader.text);
		}
	}
}
