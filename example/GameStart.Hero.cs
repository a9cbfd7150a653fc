// The game scene's data of the hero, item and missions screens, as the scene file holds it: the HUD's
// buttons that open them, the hero window's buttons and skill trees, the inventory's tabs, the missions
// screens' row prefabs, and the buttons that the scene wires to their handlers.
using System;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.UI;
using UI.Windows.ShardReactor;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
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
		AddMissionScreens(hud);
	}

	/// <summary>
	/// The HUD's buttons of these screens, in both layouts: the hero, items, VIP, buffs and missions
	/// buttons; and the premium currency (the shop) and the event strip (the challenges). The items
	/// button opens the item store as a new activity, as the inventory's shop button does. The VIP
	/// window's first-time tutorial panel has its close button.
	/// </summary>
	private static void AddHeroHudButtons(UIController ui)
	{
		MainHUDPanel hud = ui.mainHudPanel;
		foreach (PlatformSpecificHUD layout in new[] { hud.standaloneHUD, hud.mobileHUD })
		{
			UnityEventTools.AddPersistentListener(layout.heroHUDPanel.GetComponent<Button>().onClick, hud.heroPanel.OnHeroButtonClick);
			layout.itemsHUDPanel.itemsButton.onClick.AddListener(() => ActivityManager.NewActivity(hud.itemsPanel));
			UnityEventTools.AddPersistentListener(layout.vipHUDPanel.GetComponent<Button>().onClick, hud.vipPanel.OnVipButtonClick);
			UnityEventTools.AddPersistentListener(layout.buffsHUDPanel.GetComponent<Button>().onClick, hud.buffPanel.OnBuffButtonClick);
			UnityEventTools.AddPersistentListener(layout.missionHUDPanel.GetComponent<Button>().onClick, hud.missionPanel.OnMissionButtonClick);
		}
		UnityEventTools.AddPersistentListener(hud.premiumCurrencyHUDPanel.GetComponent<Button>().onClick, hud.shopPanel.OnShopButtonClick);
		UnityEventTools.AddPersistentListener(hud.eventsHudPanel.GetComponent<Button>().onClick, hud.challengePanel.OpenChallengePanel);
		TutorialBaseUIPanel vipTutorial = ui.tutorialController.tutorial11VIPPanel;
		AddHeroButton(vipTutorial, "Close Button", vipTutorial.OnCloseOrBackClick);
	}

	/// <summary>
	/// The hero window's buttons (edit, experience, energy, the two skill trees, the revive speed-up) and
	/// its skill trees' places: a HeroSkillButtonSimple for each hero skill of the game data, in its
	/// category's tree, which makes the skill's button when the tree first shows.
	/// </summary>
	private static void AddHeroWindow(HeroPanel heroPanel)
	{
		UnityEventTools.AddPersistentListener(heroPanel.overviewPanel.heroEditButton.onClick, heroPanel.OnEditButton);
		UnityEventTools.AddPersistentListener(heroPanel.mainPanel.addheroXPButton.onClick, heroPanel.AddXPButton);
		UnityEventTools.AddPersistentListener(heroPanel.mainPanel.addHeroEnergyButton.onClick, heroPanel.AddEnergyButton);
		UnityEventTools.AddPersistentListener(heroPanel.mainPanel.facilityContainer.heroSkillsButton.onClick, heroPanel.HeroSkillsOnClick);
		UnityEventTools.AddPersistentListener(heroPanel.mainPanel.facilityContainer.invaderSkillsButton.onClick, heroPanel.InvaderSkillsOnClick);
		UnityEventTools.AddPersistentListener(heroPanel.mainPanel.hospitalContainer.revivalTimeBoostButton.onClick, heroPanel.OnHeroReviveSpeedUpClick);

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
	/// The item store's chest row with its chances button, and the inventory's category tabs, each with
	/// its item category.
	/// </summary>
	private static void AddItemScreens(ItemsCategoryPanel store)
	{
		ScrollElementShopLootBox chest = store.scrollingLootBoxComponent.GetComponent<ScrollElementShopLootBox>();
		AddHeroButton(chest, "Chance Button", chest.OnChanceClick);

		InventoryPanel inventory = store.inventoryPanelScript;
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
	/// The missions screens' row prefabs with their components (missions, objectives, past challenges with
	/// their rankings folded, news articles and pips, carriers with their costs and stats, the shard
	/// reactor's friends), and the buttons that the scene wires: the challenge reward's collect, the news
	/// pager's and the news button of the settings' general tab, the daily reward's, the carrier class
	/// change's back.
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
		hud.shardReactorMainPanel.friendPrefab.GetComponent<ShardCondenserFriendElement>();

		AddHeroButton(hud.challengeRewardPanel, "Collect Button", hud.challengeRewardPanel.CollectRewardsButton);
		AddHeroButton(hud.newsPanel, "Next Button", hud.newsPanel.CycleNewsRight);
		AddHeroButton(hud.newsPanel, "Previous Button", hud.newsPanel.CycleNewsLeft);
		AddHeroButton(hud.newsPanel, "Close Button", hud.newsPanel.ClosePanel);
		AddHeroButton(hud.settingsPanel.generalPanel.transform, "News Button", hud.settingsPanel.NewsButton);
		UnityEventTools.AddPersistentListener(hud.dailyRewardPanel.collectButton.onClick, hud.dailyRewardPanel.OnCollectClick);
		UnityEventTools.AddPersistentListener(hud.dailyRewardPanel.noThanksButton.onClick, hud.dailyRewardPanel.OnCollectClick);
		UnityEventTools.AddPersistentListener(hud.dailyRewardPanel.watchVideoButton.onClick, hud.dailyRewardPanel.OnWatchVideo);
		AddHeroButton(hud.hangarBayPanel.changeClassPanel, "Back Button", hud.hangarBayPanel.changeClassPanel.OnBackButtonClick);
	}

	/// <summary>
	/// A button that the scene holds under a screen or row, wired to its handler.
	/// </summary>
	private static void AddHeroButton(Component screen, string name, UnityAction onClick)
	{
		Button button = Host.CreateSceneObject(name, typeof(Button)).GetComponent<Button>();
		UnityEventTools.AddPersistentListener(button.onClick, onClick);
		button.transform.SetParent(screen.transform);
	}
}
