// The game scene's data of the city's screens (plots, building, research, units) and of the tutorial's.
using System;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static partial class GameStart
{
	/// <summary>
	/// The city's screens as the HUD prefab holds them: the plot panels' action buttons, the confirm panel's
	/// requirement rows, the research overview's categories and trees, the shelter's, the security station's and
	/// the outposts' parts, the trade screen's currency sliders, and the close buttons of tutorial 1's welcome panels.
	/// </summary>
	static partial void AddCityScreens(GameScene scene)
	{
		UIController ui = scene.uiController;
		AddPlotButtons(ui.mainHudPanel.mobileHUD.plotPanel);
		ui.baseConfirmPanel.complexRequirementStructurePrefab = Prefab<ComplexStructureRequirementPanel>().gameObject;
		ui.baseConfirmPanel.complexRequirementResearchPrefab = Prefab<ComplexResearchRequirementPanel>().gameObject;
		AddResearchTrees(ui.researchOverviewPanel);
		AddUnitScreens(ui.mainHudPanel);
		AddOutpostSlots(ui.mainHudPanel.outpostPanel);
		AddTradeSliders(ui.mainHudPanel.tradePanel.selectResourcesPanel.sliderController);
		AddButton(ui.tutorialController.tutorial1WelcomeAPanel.gameObject, "Close Button", ui.tutorialController.tutorial1WelcomeAPanel.OnCloseOrBackClick);
		AddButton(ui.tutorialController.tutorial1WelcomeBPanel.gameObject, "Close Button", ui.tutorialController.tutorial1WelcomeBPanel.OnCloseOrBackClick);
	}

	/// <summary>
	/// A plot panel's buttons, one for each action (the panel collects them when it wakes and shows those that
	/// the tapped plot offers); the panel is hidden until a plot is tapped.
	/// </summary>
	private static void AddPlotButtons(SlotSelectionPanel plot)
	{
		plot.gameObject.SetActive(false);
		foreach (SlotButtonType type in Enum.GetValues(typeof(SlotButtonType)))
		{
			GameObject button = Host.CreateSceneObject(type + " Button", typeof(Button), typeof(SlotButtonIdentifier));
			button.GetComponent<SlotButtonIdentifier>().buttonType = type;
			button.transform.SetParent(plot.transform);
		}
	}

	/// <summary>
	/// The research overview: each category's button with its category (the categories and their trees in the
	/// order of ResearchCategoryType), and in each category's tree a place (ResearchButtonSimple) for each
	/// research of the game data in that category, which makes its research button when the tree first shows.
	/// </summary>
	private static void AddResearchTrees(ResearchOverviewPanel research)
	{
		ResearchOverviewComponent[] categories = { research.offensiveComponent, research.defensiveComponent, research.operationsComponent,
			research.droneComponent, research.efficiencyComponent, research.specializedComponent };
		ResearchPanel[] trees = { research.offensivePanel, research.defensivePanel, research.operationsPanel, research.dronePanel,
			research.specialPanel, research.specializedPanel };
		for (int i = 0; i < categories.Length; i++)
		{
			categories[i].categoryType = (ResearchCategoryType)i;
		}
		foreach (ResearchMold mold in MoldManager.Get().GetMolds<ResearchMold>())
		{
			ResearchType type = mold.subtype.GetResearchType();
			GameObject place = Host.CreateSceneObject(type.ToString(), typeof(ResearchButtonSimple));
			place.GetComponent<ResearchButtonSimple>().researchType = type;
			place.transform.SetParent(trees[(int)EnumUtils.GetResearchCategoryType(mold.category.subtype)].transform);
		}
	}

	/// <summary>
	/// The unit screens' parts that the screens don't look up by type: the shelter's protect and recall panels on
	/// its two containers (placeholders, each given the component asked for), the security station's row of
	/// a stationed group with its recall button wired to RecallTroops, and the outpost troop window's close
	/// button. (Their other rows are blank prefabs, whose clones are given the component that the screen asks
	/// for.)
	/// </summary>
	private static void AddUnitScreens(MainHUDPanel hud)
	{
		hud.shelterPanel.protectTroopsContainer.GetComponent<ShelterProtectPanel>();
		hud.shelterPanel.recallTroopsContainer.GetComponent<ShelterRecallPanel>();
		ComponentPanelDonatedTroopHeader station = Prefab<ComponentPanelDonatedTroopHeader>();
		if (station.recallButton.onClick.GetPersistentEventCount() == 0)
		{
			Wire(station.recallButton, station.RecallTroops);
		}
		hud.reinforcementsPanel.spawnHeaderDonatePrefab = station.gameObject;
		AddButton(hud.outpostPanel.outpostTroopPanel.gameObject, "Close Button", hud.outpostPanel.outpostTroopPanel.OnButtonCloseClick);
	}

	/// <summary>
	/// The outposts view's slot panels (OutpostEngineeringButtonPanel), one for each slot that it shows
	/// (MAX_OUTPOSTS, built ones first, then available and locked ones), each with its button wired to select it.
	/// </summary>
	private static void AddOutpostSlots(OutpostEngineeringPanel view)
	{
		view.outposts = new OutpostEngineeringButtonPanel[OutpostEngineeringPanel.MAX_OUTPOSTS];
		for (int i = 0; i < view.outposts.Length; i++)
		{
			OutpostEngineeringButtonPanel slot = Host.CreateSceneObject("Outpost Slot " + i, typeof(OutpostEngineeringButtonPanel)).GetComponent<OutpostEngineeringButtonPanel>();
			slot.transform.SetParent(view.transform, false);
			Wire(slot.button, slot.OnSelectButtonClick);
			view.outposts[i] = slot;
		}
	}

	/// <summary>
	/// A trade screen's slider for each currency that can be traded (tech, food, oil, alloy), under the screen's
	/// slider controller, which balances them against the load capacity: the global network's trade screen's
	/// resources step, and the march trade screen of an ally's tile.
	/// </summary>
	private static void AddTradeSliders(BalancedSliderController sliders)
	{
		foreach (CurrencyType currency in new[] { CurrencyType.Tech, CurrencyType.Food, CurrencyType.Oil, CurrencyType.Alloy })
		{
			MarchTradeSelectionPanel slider = Host.CreateSceneObject(currency + " Slider", typeof(MarchTradeSelectionPanel)).GetComponent<MarchTradeSelectionPanel>();
			slider.currencyType = currency;
			slider.transform.SetParent(sliders.transform);
			sliders.AddSlider(slider);
		}
	}

	/// <summary>
	/// A prefab asset holding T, wired as the editor makes it (a placeholder asset given the component); the same
	/// asset each time the scene loads, so what it holds is set once.
	/// </summary>
	private static T Prefab<T>() where T : Component
	{
		return Resources.Load<GameObject>(typeof(T).Name).GetComponent<T>();
	}
}
