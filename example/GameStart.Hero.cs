// The game scene's data of the hero, item and missions screens, as the scene file holds it: the HUD's
// buttons that open them, the hero window's buttons and skill trees, the inventory's tabs, the hero armory's
// gear slots, the missions screens' row prefabs, and the buttons that the scene wires to their handlers.
using System;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.UI;
using UI.Windows.ShardReactor;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static partial class GameStart
{
	/// <summary>
	/// The hero, item and missions screens' scene data (see the methods below).
	/// </summary>
	static partial void AddHeroScreens(GameScene scene)
	{
		MainHUDPanel hud = scene.uiController.mainHudPanel;
		AddHeroHudButtons(scene.uiController);
		AddHeroWindow(hud.heroPanel);
		AddItemScreens(hud.itemsPanel.itemsCategoryPanel);
		AddRewardScreens(hud);
		AddMissionScreens(hud);
		AddHeroArmory(hud.heroArmoryPanel.gearSchematicsPanel);
	}

	/// <summary>
	/// The HUD's buttons of these screens, in the mobile layout (the one the game uses): the hero, items, VIP, buffs and missions
	/// buttons; and the premium currency (the shop) and the event strip (the challenges). The items
	/// button opens the item store as a new activity, as the inventory's shop button does. The VIP
	/// window's first-time tutorial panel has its close button.
	/// </summary>
	private static void AddHeroHudButtons(UIController ui)
	{
		MainHUDPanel hud = ui.mainHudPanel;
		PlatformSpecificHUD layout = hud.mobileHUD;
		Wire(layout.heroHUDPanel.GetComponent<Button>(), hud.heroPanel.OnHeroButtonClick);
		layout.itemsHUDPanel.itemsButton.onClick.AddListener(() => ActivityManager.NewActivity(hud.itemsPanel));
		Wire(layout.vipHUDPanel.GetComponent<Button>(), hud.vipPanel.OnVipButtonClick);
		Wire(layout.buffsHUDPanel.GetComponent<Button>(), hud.buffPanel.OnBuffButtonClick);
		Wire(layout.missionHUDPanel.GetComponent<Button>(), hud.missionPanel.OnMissionButtonClick);
		Wire(hud.premiumCurrencyHUDPanel.GetComponent<Button>(), hud.shopPanel.OnShopButtonClick);
		Wire(hud.eventsHudPanel.GetComponent<Button>(), hud.challengePanel.OpenChallengePanel);
		TutorialBaseUIPanel vipTutorial = ui.tutorialController.tutorial11VIPPanel;
		AddButton(vipTutorial.gameObject, "Close Button", vipTutorial.OnCloseOrBackClick);
	}

	/// <summary>
	/// The hero window's buttons (edit, experience, energy, the two skill trees, the revive speed-up) and
	/// its skill trees' places: a HeroSkillButtonSimple for each hero skill of the game data, in its
	/// category's tree, which makes the skill's button when the tree first shows.
	/// </summary>
	private static void AddHeroWindow(HeroPanel heroPanel)
	{
		Wire(heroPanel.overviewPanel.heroEditButton, heroPanel.OnEditButton);
		Wire(heroPanel.mainPanel.addheroXPButton, heroPanel.AddXPButton);
		Wire(heroPanel.mainPanel.addHeroEnergyButton, heroPanel.AddEnergyButton);
		Wire(heroPanel.mainPanel.facilityContainer.heroSkillsButton, heroPanel.HeroSkillsOnClick);
		Wire(heroPanel.mainPanel.facilityContainer.invaderSkillsButton, heroPanel.InvaderSkillsOnClick);
		Wire(heroPanel.mainPanel.hospitalContainer.revivalTimeBoostButton, heroPanel.OnHeroReviveSpeedUpClick);

		foreach (HeroSkillType type in Enum.GetValues(typeof(HeroSkillType)))
		{
			string subtype = EnumUtils.GetHeroSkillSubtype(type);
			if (!MoldManager.Get().HasMold<HeroSkillMold>(subtype))
			{
				continue;
			}
			HeroSkillCategoryType category = EnumUtils.GetHeroSkillCategoryTypeFromSubtype(MoldManager.Get().GetMold<HeroSkillMold>(subtype).category.subtype);
			HeroSkillButtonSimple place = Host.CreateSceneObject(type.ToString(), typeof(HeroSkillButtonSimple)).GetComponent<HeroSkillButtonSimple>();
			place.heroSkillType = type;
			place.heroSkillCategoryType = category;
			place.transform.SetParent((category == HeroSkillCategoryType.General ? heroPanel.heroSkillPanel : heroPanel.heroInvaderSkillPanel).transform);
		}
	}

	/// <summary>
	/// The item store's chest row with its chances button, the inventory's chest row, whose count field's
	/// end of edit holds the typed count to the number held, and the inventory's category tabs, each with
	/// its item category.
	/// </summary>
	private static void AddItemScreens(ItemsCategoryPanel store)
	{
		ScrollElementShopLootBox chest = store.scrollingLootBoxComponent.GetComponent<ScrollElementShopLootBox>();
		AddButton(chest.gameObject, "Chance Button", chest.OnChanceClick);

		InventoryPanel inventory = store.inventoryPanelScript;
		ScrollElementInventoryLootBox chests = inventory.lootBoxScrollElement.GetComponent<ScrollElementInventoryLootBox>();
		UnityEventTools.AddVoidPersistentListener(chests.itemValueInput.onEndEdit, chests.OnDeselectInput);
		InventoryCategoryPanel tabs = Host.CreateSceneObject("InventoryCategoryPanel", typeof(InventoryCategoryPanel)).GetComponent<InventoryCategoryPanel>();
		tabs.parentPanel = inventory;
		tabs.speedUpButton.itemType = MainShopCategoryType.Speedup;
		tabs.resourcesButton.itemType = MainShopCategoryType.Resource;
		tabs.buffsButton.itemType = MainShopCategoryType.Buff;
		tabs.specialButton.itemType = MainShopCategoryType.Special;
		tabs.warButton.itemType = MainShopCategoryType.War;
		tabs.heroButton.itemType = MainShopCategoryType.Hero;
		tabs.componentsButton.itemType = MainShopCategoryType.Components;
		tabs.craftingButton.itemType = MainShopCategoryType.Crafting;
		tabs.gearButton.itemType = MainShopCategoryType.Gear;
		tabs.bundlesButton.itemType = MainShopCategoryType.Bundle;
		tabs.transform.SetParent(inventory.transform);
	}

	/// <summary>
	/// The hero armory's gear schematics: on its slot selection a button for each gear slot (helmet, chest,
	/// weapon, boots, as OpenSchematics numbers them) that opens the slot's schematics.
	/// </summary>
	private static void AddHeroArmory(GearSchematicsPanel schematics)
	{
		for (HeroArmoryCategoryType slot = HeroArmoryCategoryType.Helmet; slot <= HeroArmoryCategoryType.Boots; slot++)
		{
			Wire(AddButton(schematics.mainSchematicsHolder, slot + " Button"), schematics.OpenSchematics, (int)slot);
		}
	}

	/// <summary>
	/// The buttons of the popups that reward the player, and of the store's bundle contents, that the scene
	/// wires: the hero level-up's continue, the captive execution reward's close, the daily shard booster's
	/// collect, the bundle contents' buy.
	/// </summary>
	private static void AddRewardScreens(MainHUDPanel hud)
	{
		Wire(hud.heroLevelUpPanel.continueButton.GetComponent<Button>(), hud.heroLevelUpPanel.OnContinueButtonClick);
		HeroExecutionRewardPanel execution = hud.containmentPanel.heroExecutionRewardPanel;
		AddButton(execution.gameObject, "Close Button", execution.CloseOnClick);
		AddButton(hud.dailyShardBoosterRewardPanel.gameObject, "Collect Button", hud.dailyShardBoosterRewardPanel.OnCollectClick);
		Wire(hud.shopPanel.bundleContentsPanel.buyButton, hud.shopPanel.bundleContentsPanel.OnBuy);
	}

	/// <summary>
	/// The missions screens' row prefabs with their components (missions, objectives, past challenges with
	/// their rankings folded, news articles and pips, carriers with their costs and stats, the shard
	/// reactor's friends, whose claim button holds its shard icon and value in the row's unclaimed part),
	/// the new dropship's four class buttons with their classes, and the buttons that the scene wires: the
	/// challenge reward's collect, the news pager's, the news and daily rewards buttons of the settings'
	/// general tab with the daily reward guide's back (the settings' back), the daily reward's, the carrier
	/// class change's back, the drone mission selection's help with its help window's close.
	/// </summary>
	private static void AddMissionScreens(MainHUDPanel hud)
	{
		hud.missionPanel.dailyAllianceMissionComponent.GetComponent<ComponentPanelMissionDailyAlliance>();
		hud.missionPanel.missionObjectiveComponent.GetComponent<ComponentMissionExpanded>();
		ComponentPanelPastChallenge pastChallenge = hud.challengePanel.pastChallengePanel.challengePrefab.GetComponent<ComponentPanelPastChallenge>();
		pastChallenge.rankingListHolder.SetActive(false);
		pastChallenge.fullLeaderboardButtonHolder.SetActive(false);
		hud.newsPanel.newsItemPrefab.GetComponent<NewsArticleComponent>();
		hud.newsPanel.pipPrefab.GetComponent<NewsPipComponent>();
		hud.hangarBayPanel.scrollComponent.GetComponent<ComponentPanelDropship>();
		hud.hangarBayPanel.upgradePanel.currencyCostComponent.GetComponent<CurrencyRequirementPanel>();
		hud.hangarBayPanel.upgradePanel.statPrefab.GetComponent<HangarDropshipStatPanel>();
		ShardCondenserFriendClaimButton claim = hud.shardReactorMainPanel.friendPrefab.GetComponent<ShardCondenserFriendElement>().claimButton;
		claim.claimButton.transform.SetParent(claim.unclaimedContainer.transform, false);
		claim.shardIcon.transform.SetParent(claim.claimButton.transform, false);
		claim.shardValueText.transform.SetParent(claim.claimButton.transform, false);
		CarrierType[] classes = { CarrierType.Combat, CarrierType.Speed, CarrierType.Contest, CarrierType.Cargo };
		for (int i = 0; i < classes.Length; i++)
		{
			hud.hangarBayPanel.chooseClassPanel.carrierTypes[i].GetComponent<ComponentPanelCarrierSpecialisationButton>().type = classes[i];
		}

		AddButton(hud.challengeRewardPanel.gameObject, "Collect Button", hud.challengeRewardPanel.CollectRewardsButton);
		AddButton(hud.newsPanel.gameObject, "Next Button", hud.newsPanel.CycleNewsRight);
		AddButton(hud.newsPanel.gameObject, "Previous Button", hud.newsPanel.CycleNewsLeft);
		AddButton(hud.newsPanel.gameObject, "Close Button", hud.newsPanel.ClosePanel);
		AddButton(hud.settingsPanel.generalPanel, "News Button", hud.settingsPanel.NewsButton);
		AddButton(hud.settingsPanel.generalPanel, "Daily Rewards Button", hud.settingsPanel.DailyRewardButton);
		AddButton(hud.settingsPanel.dailyRewardGuidePanel.gameObject, "Back Button", hud.settingsPanel.OnSettingsButtonBackClick);
		Wire(hud.dailyRewardPanel.collectButton, hud.dailyRewardPanel.OnCollectClick);
		Wire(hud.dailyRewardPanel.noThanksButton, hud.dailyRewardPanel.OnCollectClick);
		Wire(hud.dailyRewardPanel.watchVideoButton, hud.dailyRewardPanel.OnWatchVideo);
		AddButton(hud.hangarBayPanel.changeClassPanel.gameObject, "Back Button", hud.hangarBayPanel.changeClassPanel.OnBackButtonClick);
		DroneDeploymentPanel drone = hud.droneDeploymentPanel;
		AddButton(drone.missionSelectionPanel, "Help Button", drone.OpenHelpPanel);
		AddButton(drone.missionHelpPanel.gameObject, "Close Button", drone.missionHelpPanel.OnCloseClick);
	}
}
