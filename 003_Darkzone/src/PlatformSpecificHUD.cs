/*
 * Per-platform HUD layout: a component that only holds references to its own sub-panels, spinners
 * and layout groups. MainHUDPanel keeps the mobile instance as the current HUD and destroys the
 * standalone one through Cleanup. Other controllers read chat, timer, region and spinner objects
 * from whichever instance is current.
 */
using UnityEngine;

using MeltaTro.Data;
using UnityEngine.UI;

public class PlatformSpecificHUD : MonoBehaviour {
	/// <summary>
	/// Stored for inspection only; MainHUDPanel's resolution checks go through UIController, not
	/// this field.
	/// </summary>
	public UIResolutionMode resolutionMode;
	public MissionsHUDPanel missionHUDPanel;

	public RecommendedMissionLabel recommendedPanel;
	
	public BuffsHUDPanel buffsHUDPanel;
	public PeriodicRewardHUDPanel incomingUFO;
	public GameObject expandedTimerPanel;

	public CasinoHUDPanel casinoHUDPanel;
	public AllianceHUDPanel allianceHUDPanel;

	public SettingsHUDPanel settingsHUDPanel;
	public GameObject worldHUDPanel;
	public ItemsHUDPanel itemsHUDPanel;

	public NotificationsHUDPanel notificationsHUDPanel;
	public GameObject timerPanel;

	public MissileHUDPanel missileHUDPanel;
	public SlotSelectionPanel plotPanel;

	public ChatPanel chatPanel;
	public CityHeroOverviewPanel heroAndPowerHUDPanel;
	public PowerHUDPanel powerHUDPanel;
	public VipHUDPanel vipHUDPanel;
	public HeroHUDPanel heroHUDPanel;
	public MainCurrencyHUDPanel mainCurrencyHUDPanel;

	public CollectButtonPanel collectPanel;
	public DeploymentHUDPanel deploymentHUDPanel;
	public GameObject cityHUDPanel;

	public GameObject bookmarksPanel;
		
	public RegionHUDPanel regionHUDPanel;
	public GameObject regionButtonPanel;

	public GameObject gotoPanel;
	public WorldSelectionPanel worldTilePanel;

	public AllianceHelpPanel allianceHelpPanel;

	public CityCompass cityCompass;

	public GameObject worldCitySpinner;
	public GameObject allianceCitySpinner;
	public GameObject rankingCitySpinner;

	public GameObject topGroup;
	public GameObject bottomGroup;
	public GameObject leftGroup;
	public GameObject rightGroup;

	/// <summary>
	/// Destroys this layout's whole GameObject, so every reference held here becomes unusable
	/// afterwards.
	/// </summary>
	public void Cleanup() {
		Object.Destroy(gameObject);
	}
}
