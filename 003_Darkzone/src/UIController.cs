/*
 * Holds references to the game's UI panels and controllers, with a static lookup that goes through
 * the current GameScene. The resolution mode is set to Mobile both when the object is built and in
 * Awake. Awake also replaces the slot selection panel with the plot panel of the HUD that
 * mainHudPanel returns, and switches the tutorial on. DisplayMultipleResourceGain creates one
 * animated message for each collected currency and staggers their timing and height.
 */
using UnityEngine;
using Assets.Scripts.UI;
using System.Collections.Generic;
using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.UI;

public class UIController : MonoBehaviour
{
    public SlotSelectionPanel slotSelectionPanel;
    public BuildStructurePanel structureSelectPanel;
    public MarchUI marchUI;
    public BaseConfirmPanel baseConfirmPanel;
    public BuildConfirmController buildConfirmController;
    public ResearchConfirmController researchConfirmController;
    public Assets.Scripts.UI.PanelFactory.BuildingInfoPanels buildingInfoContainer;
    public ExtendedBuildingInfoPanels extendedInfoContainer;
    public WonderPanels wonderPanelContainer;
    public FloatingMessagePanelController floatingMessagePanel;
    public MainHUDPanel mainHudPanel;
    public SpeedUpPanel speedUpPanel;
    public ResearchOverviewPanel researchOverviewPanel;
    public ItemDetailsPanel itemDetailsPanel;
    public TitleDetailsPanel titleDetailsPanel;
    public UnitDetailsPanel unitDetailsPanel;
    public TutorialController tutorialController;
    public WorldUIController worldUIController;
    public RealmUIStateController realmUIStateController;
    public AllianceJoinPanel allianceJoinPanel;
    public AllianceRecommendedPanel allianceRecommendPanel;
    public PlayerRewardToastController playerRewardToastController;
    public PanelBackgroundBlur panelBackgroundBlur;
    public PlayerProfileCompact playerProfileCompact;
    public PlayerProfileExpanded playerProfileExpanded;
    public CityBuffController cityBuffController;
    public GameObject resourceCollectAllMessagePrefab;

    private UIResolutionMode resolutionMode;

    public UIController()
    {
        AssignResolutionMode();
    }

    /// <summary>
    /// Returns null when no GameScene exists. Callers then have no controller and must check for
    /// null.
    /// </summary>
    public static UIController GetUIController()
    {
        GameScene scene = GameScene.Get();

        if ( scene != null )
        {
            return scene.uiController;
        }

        return null;
    }

    public void Awake()
    {
        AssignResolutionMode();
        // Replaces any value set for slotSelectionPanel with the current HUD's plot panel.
        // mainHudPanel and tutorialController must already be assigned, or Awake throws a
        // NullReferenceException.
        this.slotSelectionPanel = mainHudPanel.GetCurrentHUD().plotPanel;
        this.tutorialController.gameObject.SetActive(true);
    }

    private void AssignResolutionMode()
    {
        // The only mode set anywhere in this code, so GetResolutionMode returns Mobile.
        this.resolutionMode = UIResolutionMode.Mobile;
    }

    public UIResolutionMode GetResolutionMode()
    {
        return resolutionMode;
    }

    /// <summary>
    /// Only positive quantities produce a message, and the offsets move forward only when a message
    /// is made, so skipped currencies leave no gap. With three positive currencies the (delay,
    /// text) pairs are (0, -90), (0.2, -146) and (0.4, -202).
    /// </summary>
    public void DisplayMultipleResourceGain( CurrencySet currencySet )
    {
        // Offset to apply a slight delay in between each of the messages.
        // We use a larger offset for the initial delay.
        float yOffset = 0.0f;
        float textOffset = -90.0f;
        List<Currency> currencies = currencySet.GetCurrencies();

        foreach ( Currency currency in currencies )
        {
            // We should not display messages for zero quantity resources.
            if ( currency.Quantity > 0 )
            {
                // Each message is a new instance under the HUD and is not tracked or removed by
                // this class.
                GameObject messageObject = UnityUtils.InstantiateFromPrefab( resourceCollectAllMessagePrefab, mainHudPanel.transform );
                CollectResourceMessage collectResourceMessage = messageObject.GetComponent<CollectResourceMessage>();
                collectResourceMessage.AnimateAll( currency.Name, currency.Quantity, yOffset, textOffset );

                yOffset += 0.2f;
                textOffset -= 56.0f;
            }
        }
    }
}
