// The game scene's data for the hero, item and missions screens, as the scene file holds it: the HUD's
// buttons that open them, the hero window's buttons and skill tree, the inventory's tabs, the missions
// screens' row prefabs and the buttons that the scene wires to their handlers.
using System;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.UI;
using UI.Windows.ShardReactor;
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
		AddHeroHudButtons(hud);
		AddHeroPanel(hud.heroPanel);
		AddInventoryTabs(hud.itemsPanel.itemsCategoryPanel.inventoryPanelScript);
		AddMissionScreens(hud);
	}

	/// <summary>
	/// The HUD's buttons of these screens, in both layouts: the hero, items, VIP, buffs and missions
	/// buttons; and the premium currency (the shop) and the event strip (the challenges).
	/// </summary>
	private static void AddHeroHudButtons(MainHUDPanel hud)
	{
		foreach (PlatformSpecificHUD layout in new[] { hud.standaloneHUD, hud.mobileHUD })
		{
			layout.heroHUDPanel.GetComponent<Button>().onClick.AddListener(hud.heroPanel.OnHeroButtonClick);
			layout.itemsHUDPanel.itemsButton.onClick.AddListener(() => ActivityManager.NewActivity(hud.itemsPanel));
			layout.vipHUDPanel.GetComponent<Button>().onClick.AddListener(hud.vipPanel.OnVipButtonClick);
			layout.buffsHUDPanel.GetComponent<Button>().onClick.AddListener(hud.buffPanel.OnBuffButtonClick);
			layout.missionHUDPanel.GetComponent<Button>().onClick.AddListener(hud.missionPanel.OnMissionButtonClick);
		}
		hud.premiumCurrencyHUDPanel.GetComponent<Button>().onClick.AddListener(hud.shopPanel.OnShopButtonClick);
		hud.eventsHudPanel.GetComponent<Button>().onClick.AddListener(hud.challengePanel.OpenChallengePanel);
	}

	/// <summary>
	/// The hero window's buttons (edit, experience, energy, the two skill trees, the revive speed-up)
	/// and its skill trees' places: a HeroSkillButtonSimple for each hero skill of the game data, in its
	/// category's tree.
	/// </summary>
	private static void AddHeroPanel(HeroPanel heroPanel)
	{
		heroPanel.overviewPanel.heroEditButton.onClick.AddListener(heroPanel.OnEditButton);
		heroPanel.mainPanel.addheroXPButton.onClick.AddListener(heroPanel.AddXPButton);
		heroPanel.mainPanel.addHeroEnergyButton.onClick.AddListener(heroPanel.AddEnergyButton);
		heroPanel.mainPanel.facilityContainer.heroSkillsButton.onClick.AddListener(heroPanel.HeroSkillsOnClick);
		heroPanel.mainPanel.facilityContainer.invaderSkillsButton.onClick.AddListener(heroPanel.InvaderSkillsOnClick);
		heroPanel.mainPanel.hospitalContainer.revivalTimeBoostButton.onClick.AddListener(heroPanel.OnHeroReviveSpeedUpClick);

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
	/// The inventory's category tabs, one for each item category of the store.
	/// </summary>
	private static void AddInventoryTabs(InventoryPanel inventory)
	{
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
	/// The missions screens' row prefabs with their components (missions, objectives, past challenges,
	/// news articles and pips, carriers with their costs and stats, the shard reactor's friends), and the
	/// buttons that the scene wires: the challenge reward's collect, the news pager's and the settings'
	/// news button, the daily reward's, the carrier class change's back.
	/// </summary>
	private static void AddMissionScreens(MainHUDPanel hud)
	{
		hud.missionPanel.dailyAllianceMissionComponent.GetComponent<ComponentPanelMissionDailyAlliance>();
		hud.missionPanel.missionObjectiveComponent.GetComponent<ComponentMissionExpanded>();
		hud.challengePanel.pastChallengePanel.challengePrefab.GetComponent<ComponentPanelPastChallenge>();
		hud.newsPanel.newsItemPrefab.GetComponent<NewsArticleComponent>();
		hud.newsPanel.pipPrefab.GetComponent<NewsPipComponent>();
		hud.hangarBayPanel.scrollComponent.GetComponent<ComponentPanelDropship>();
		hud.hangarBayPanel.upgradePanel.currencyCostComponent.GetComponent<CurrencyRequirementPanel>();
		hud.hangarBayPanel.upgradePanel.statPrefab.GetComponent<HangarDropshipStatPanel>();
		hud.shardReactorMainPanel.friendPrefab.GetComponent<ShardCondenserFriendElement>();

		AddButton(hud.challengeRewardPanel, "CollectButton", hud.challengeRewardPanel.CollectRewardsButton);
		AddButton(hud.newsPanel, "NextButton", hud.newsPanel.CycleNewsRight);
		AddButton(hud.newsPanel, "PreviousButton", hud.newsPanel.CycleNewsLeft);
		AddButton(hud.newsPanel, "CloseButton", hud.newsPanel.ClosePanel);
		AddButton(hud.settingsPanel, "NewsButton", hud.settingsPanel.NewsButton);
		hud.dailyRewardPanel.collectButton.onClick.AddListener(hud.dailyRewardPanel.OnCollectClick);
		hud.dailyRewardPanel.noThanksButton.onClick.AddListener(hud.dailyRewardPanel.OnCollectClick);
		hud.dailyRewardPanel.watchVideoButton.onClick.AddListener(hud.dailyRewardPanel.OnWatchVideo);
		AddButton(hud.hangarBayPanel.changeClassPanel, "BackButton", hud.hangarBayPanel.changeClassPanel.OnBackButtonClick);
	}

	/// <summary>
	/// A button that the scene holds under a screen, with the listener that the scene file gives it.
	/// </summary>
	private static void AddButton(Component screen, string name, UnityAction onClick)
	{
		GameObject button = Host.CreateSceneObject(name, typeof(Button));
		button.GetComponent<Button>().onClick.AddListener(onClick);
		button.transform.SetParent(screen.transform);
	}
}
