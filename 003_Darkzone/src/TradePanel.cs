/*
 * Window for sending resources to an alliance member. On each enable it resets both headers and
 * the notice panels. It then checks, in order, for no alliance and for no available carriers,
 * showing the matching notice; otherwise it shows the ally and resource selection panels.
 * SetAlliance must be called before the panel is enabled, since an allianceUid of 0 is treated as
 * having no alliance.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;

public class TradePanel : WindowPanel
{
	public GameObject noAlliancePanel;
	public GameObject noDropshipsPanel;
	public GlobalNetworkSelectAllyPanel selectAllyPanel;
	public GlobalNetworkSelectResourcesPanel selectResourcesPanel;
	public GlobalNetworkHeader resourceHeader;
	public GlobalNetworkHeaderSelectAlly allyHeader;
	public AllianceRecommendedPanel allianceRecommendedPanel;
	
	public Button allianceButton;
	public Button deploymentButton;
	
	public Button taxHelpInfoButton;
	public TradeTaxHelpPanel taxHelpPanel;
	
	private long allianceUid;
	
	/// <summary>
	/// Listeners are added in Start rather than on enable, so reopening the panel does not add them
	/// again.
	/// </summary>
	void Start()
	{
		allyHeader.button.onClick.AddListener(OnAllyHeaderClick);
		resourceHeader.button.onClick.AddListener(OnResourcesHeaderClick);
		allianceButton.onClick.AddListener(OnViewAlliancesClick);
		deploymentButton.onClick.AddListener(OnBoostDeploymentsClick);
	}
	
	public void OnEnable()
	{
		Player player = Player.GetCurrentPlayer();
		Init();
		if (allianceUid == 0)
		{
			noAlliancePanel.SetActive(true);
		}
		else if (MarchUtils.NumberOfCarriersAvailable(player) <= 0)
		{
			noDropshipsPanel.SetActive(true);
		}
		else
		{
			allyHeader.Highlight();
			selectAllyPanel.Init(allianceUid);
			selectResourcesPanel.Init();
		}
	}
	
	private void Init()
	{
		noAlliancePanel.SetActive(false);
		noDropshipsPanel.SetActive(false);
		allyHeader.Deactivate();
		resourceHeader.Deactivate();
	}
	
	public void SetAlliance(long allianceUid)
	{
		this.allianceUid = allianceUid;
	}
	
	private void OnAllyHeaderClick()
	{
		noDropshipsPanel.SetActive(false);
		noAlliancePanel.SetActive(false);
		// The resource header becomes clickable only when some resource amount is already loaded;
		// otherwise it is deactivated.
		if (resourceHeader.panel.GetComponent<GlobalNetworkSelectResourcesPanel>().GetLoadedResourceValue() > 0)
			resourceHeader.Activate();
		else
			resourceHeader.Deactivate();
		allyHeader.Highlight();
	}
	
	private void OnResourcesHeaderClick()
	{
		noAlliancePanel.SetActive(false);
		noDropshipsPanel.SetActive(false);
		resourceHeader.Highlight();
		allyHeader.Activate();
	}
	
	private void OnViewAlliancesClick()
	{
		ActivityManager.Close(false);
		allianceRecommendedPanel.OnAllianceButtonClick();
	}
	
	private void OnBoostDeploymentsClick()
	{
		// If there is no HUD state manager the toggle is skipped, but the deployment panel is
		// still initialised and opened.
		HudStateManager hudStateManager = UIController.GetUIController().mainHudPanel.hudStateManager;
		if (hudStateManager != null)
		{
			hudStateManager.Toggle();
		}
		UIController.GetUIController().mainHudPanel.deploymentPanel.Init();
		
		ActivityManager.NewActivity(UIController.GetUIController().mainHudPanel.deploymentPanel, false);
	}
	
	public void OnTaxInfoButtonClick()
	{
		ActivityManager.Show(taxHelpPanel, PanelType.Viewer);
	}
	
	public void OnCloseButtonClick()
	{
		ActivityManager.Close(true);
	}
	
	public override bool BlockInput()
	{
		return true;
	}
}
