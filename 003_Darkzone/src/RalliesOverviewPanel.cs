/*
 * Lists the alliance's rallies in two tabs, Open and Deployed, using the player's alliance rally
 * cache. On enable it subscribes to RallyEvent and asks the cache for fresh rallies. OnRallyEvent
 * then adds or removes single row objects or rebuilds the list, and scrollElements tracks each
 * instantiated row so it can be found or cleared. After every event the tab badges and the "active
 * rallies" header are recounted from the cache. Without an alliance, the header reads 0/0 and an
 * error box is queued.
 */
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MeltaTro.Data;
using MeltaTro.Utils;
using System.Collections.Generic;

public class RalliesOverviewPanel : WindowPanel
{
	[Translate("Active Rallies: <b><color=#9AD5FE>{0}/{1}</color></b>")]
	public const string youCurrentlyHaveText = "rallies_you_currently_have_text";

	[Translate("Situation Room Level: {0}")]
	private const string situationRoomText = "rallies_situation_room_level_text";

	[Translate("Rallies")]
	private static readonly string titleTag = "rallies_title";

	[Translate("You must be in an Alliance to create or join Rallies.")]
	private static readonly string messageTag = "rallies_message";

	enum PanelState
	{
		Open,
		Deployed
	}

	public GameObject deployedRallyComponent;
	public GameObject openRallyComponent;

	public GameObject openRalliesNotification;
	public Text openRalliesNotificationValue;
	public GameObject deployedRalliesNotification;
	public Text deployedRalliesNotificationValue;

	public RectTransform scrollView;

	public Text panelHeader;
	public Text activeRalliesHeaderLabel;
	public Button infoButton;

	public DeploymentTroopInformationPanel deploymentTroopInformationPanel;

	public GameObject openRalliesInactiveTab;
	public GameObject openRalliesActiveTab;
	
	public GameObject deployedRalliesInactiveTab;
	public GameObject deployedRalliesActiveTab;

	public RalliesInfoPanel infoPanel;

	private PanelState currentState;

	private List<GameObject> scrollElements = new List<GameObject>();

	/// <summary>
	/// Makes the private localization key readable from outside the class.
	/// </summary>
	public static string SituationRoomText
	{
		get { return situationRoomText; }
	}

	public void Awake()
	{
		infoButton.onClick.AddListener(OnInfoButtonClick);
		panelHeader.text = MeltaTro.Localization.LanguageContextHelper.GetStructureNameFromMold(StructureType.SituationRoom);
	}

	public void Init()
	{
		int maxRallies = GetAllianceRallyLimit();
		// The current count starts at 0 here, and OnRallyEvent replaces it with the cached count.
		activeRalliesHeaderLabel.text = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(youCurrentlyHaveText), 0,maxRallies);
	}

	public void OnEnable()
	{
		// Each enable starts on the Open tab with both badges hidden. HandleRallyNotifications
		// shows them again after the next rally event.
		currentState = PanelState.Open;

		openRalliesNotification.SetActive(false);
		deployedRalliesNotification.SetActive(false);

		PlayerEvents playerEvents = PlayerEvents.Get();
		if (playerEvents != null)
		{
			playerEvents.RallyEvent += OnRallyEvent;
		}

		Player player = Player.GetCurrentPlayer();
		if (player != null && player.HasAlliance())
		{
			currentState = PanelState.Open;
			
			SetOpenRalliesTab();
			// forceReload makes DisplayRallies clear the rows and request from the cache even if
			// it already holds rallies. Rows are added later, when rally events arrive.
			DisplayRallies(PanelState.Open, true);
		}
		else
		{
			SetOpenRalliesTab();
			DisplayNoAlliance();
		}
	}

    public void OnDisable()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            // Matches the subscription in OnEnable, so a disabled panel stops reacting to rally
            // events.
            playerEvents.RallyEvent -= OnRallyEvent;
        }
    }

	private AbstractComponentPanelRally GetComponentPanelRally(long playerUid)
	{
		if (scrollElements == null)
		{
			return null;
		}

		// Searches the rows for the first whose rally owner matches playerUid, and treats the
		// owner uid as the rally's identity. Entries whose objects are null or destroyed are
		// skipped.
		for (int i = 0; i < scrollElements.Count; i++)
		{
			GameObject scrollElement = scrollElements[i];
			if (scrollElement == null)
			{
				continue;
			}

			AbstractComponentPanelRally rallyComponent = scrollElement.GetComponent<AbstractComponentPanelRally>();
			if (rallyComponent != null)
			{
				Rally rally = rallyComponent.GetRally();
				if (rally != null && (rally.GetOwnerUid() == playerUid))
				{
					return rallyComponent;
				}
			}
		}

		return null;
	}

	private void OnRallyEvent(object sender, EventArgs e)
	{
		Player player = Player.GetCurrentPlayer();
		if (player == null)
		{
			return;
		}

		// If the player is no longer in an alliance and we receive rallies, somethings wrong
		if (!player.HasAlliance())
		{
			LogUtils.LogWarning("Current player no longer has an Alliance but received Rallies.");
			DisplayNoAlliance();
			return;
		}

		RallyEventArgs args = (RallyEventArgs)e;
		RallyEventType eventType = args.GetEventType();
		Rally rally = args.GetRally();

		switch (eventType)
		{
			case RallyEventType.Started:
				// A rally that has started is no longer briefing. The Open tab drops its row, and
				// the Deployed tab gains one.
				if (currentState == PanelState.Open)
				{
					if (rally != null)
					{
						AbstractComponentPanelRally rallyComponent = GetComponentPanelRally(rally.GetOwnerUid());
						if (rallyComponent != null)
						{
							scrollElements.Remove(rallyComponent.gameObject);
							Destroy(rallyComponent.gameObject);
						}
					}
				}
				else if (currentState == PanelState.Deployed)
				{
					if (rally != null)
					{
						AddDeployedRally(rally);
					}
				}
				break;
			case RallyEventType.Created:
				if (currentState == PanelState.Open)
				{
					if (rally != null)
					{
						AddOpenRally(rally);
					}
				}
				break;
			// Re-running Init on the existing row refreshes it in place instead of rebuilding the
			// whole list.
			case RallyEventType.UnitsContributed:
				{
					if (rally != null)
					{
						AbstractComponentPanelRally rallyComponent = GetComponentPanelRally(rally.GetOwnerUid());
						if (rallyComponent != null)
						{
							rallyComponent.Init(rally, this);
						}
					}
				}
				break;
			case RallyEventType.Cancelled:
			case RallyEventType.Completed:
				{
					AbstractComponentPanelRally rallyComponent = GetComponentPanelRally(rally.GetOwnerUid());
					if (rallyComponent != null)
					{
						scrollElements.Remove(rallyComponent.gameObject);
						Destroy(rallyComponent.gameObject);
					}
					// The header set here is overwritten by the recount at the end of this method.
					UpdateActiveRallies();
				}
				break;
			case RallyEventType.InteractCombat:
				RefreshRallies();
				break;
			case RallyEventType.CacheUpdated:
				{				
					RefreshRallies();
				}
				break;
			default:
				// InteractCombat, CacheUpdated and any unlisted event type rebuild the current tab
				// from the cache.
				RefreshRallies();
				break;
		}

		HandleRallyNotifications();

		int maxRallies = GetAllianceRallyLimit();
		int currentRallies = GetNumRallies();
		activeRalliesHeaderLabel.text = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(youCurrentlyHaveText), currentRallies, maxRallies);
	}

	private void UpdateActiveRallies()
	{
		Player player = Player.GetCurrentPlayer();
		Alliance alliance = player.NetworkAlliance;
		if (alliance != null)
		{
			AllianceRallyCache cache = player.Controller.GetRallyCache();
			// Counts the cached list and treats a null list as 0 rallies.
			int numAlliances = cache.GetRallies() != null ? cache.GetRallies().Count : 0;
			activeRalliesHeaderLabel.text = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(youCurrentlyHaveText), numAlliances, GetAllianceRallyLimit());
		}
	}

	private void RefreshRallies()
	{
		Player player = Player.GetCurrentPlayer();
		if (!player.HasAlliance())
		{
			LogUtils.LogWarning("Current player no longer has an Alliance but received Rallies.");
			DisplayNoAlliance();
			return;
		}

		AllianceRallyCache cache = player.Controller.GetRallyCache();
		List<Rally> rallies = cache.GetRallies();
		if (rallies != null)
		{
			PopulateRallies(rallies, currentState);
		}

	}

    private int GetNumRallies()
    {
		Player player = Player.GetCurrentPlayer();
		if (player == null || player.NetworkAlliance == null)
        {
			return 0;
        }

		AllianceRallyCache cache = player.Controller.GetRallyCache();
		return cache.Count();
    }

	private void HandleRallyNotifications()
	{
		Alliance alliance = Player.GetCurrentPlayer().NetworkAlliance;
		AllianceRallyCache cache = alliance != null ? Player.GetCurrentPlayer().Controller.GetRallyCache() : null;
		List<Rally> rallies = cache != null ? cache.GetRallies() : null;

		if (rallies == null)
		{
			openRalliesNotification.SetActive(false);
			deployedRalliesNotification.SetActive(false);
			return;
		}

		// Any rally that is not Briefing counts as deployed. For example, 5 rallies with 2
		// briefing show 2 on the Open badge and 3 on the Deployed badge, and a zero count hides
		// its badge.
		int numOpenRallies = rallies.FindAll(r => { return r.GetState() == Rally.RallyState.Briefing; }).Count;
		bool openRallies = numOpenRallies > 0;
		bool deployedRallies = (rallies.Count - numOpenRallies) > 0;

		openRalliesNotification.SetActive(openRallies);
		deployedRalliesNotification.SetActive(deployedRallies);

		if (openRallies)
		{
			openRalliesNotificationValue.text = numOpenRallies.ToString();
		}

		if (deployedRallies)
		{
			deployedRalliesNotificationValue.text = (rallies.Count - numOpenRallies).ToString();
		}
	}

	private void DisplayNoAlliance()
	{
		activeRalliesHeaderLabel.text = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(youCurrentlyHaveText), 0, 0);
		// The error box is queued through MessageQueue.Invoke rather than shown here.
		MessageQueue.Invoke(DisplayNoAllianceNotification);
	}

	private void DisplayNoAllianceNotification(object sender, EventArgs e)
	{
		string title = LanguageContext.GetScriptLanguageEntry(titleTag);
		string message = LanguageContext.GetScriptLanguageEntry(messageTag);

		MeltaTro.UI.NotificationBox.Show(title, message, MeltaTro.UI.NotificationStyle.Error, BelsaNex.ClientUnity.UI.NotificationBoxDisplayType.Normal,
			new MeltaTro.UI.NotificationButtonStyle(MeltaTro.UI.NotificationBoxButton.DefaultOkTag));
	}

	private void DisplayRallies(PanelState state, bool forceReload = false)
	{
		// Rows are cleared first, so a pending request leaves the list empty until an event fills
		// it.
		UnityUtils.ClearGameObjectList(scrollElements);
		Player player = Player.GetCurrentPlayer();

		if (player.NetworkAlliance != null)
		{
			AllianceRallyCache cache = player.Controller.GetRallyCache();
			if (cache != null)
			{
				// Tab clicks pass no forceReload, so a cache that already has rallies is shown
				// directly without a new request.
				if (!cache.HasRallies() || forceReload)
				{
					// fire off a request for the newest rallies
					cache.RequestRallies();
				}
				else
				{
					RefreshRallies();
				}
			}
		}
		else
        {
			LogUtils.LogWarning("Unable to request rallies, no NetworkAlliance!");
        }
	}

	private void PopulateRallies(List<Rally> rallies, PanelState state)
	{
		UnityUtils.ClearGameObjectList(scrollElements);

        for (int i = 0; i < rallies.Count; ++i)
        {
            Rally rally = rallies[i];
			// Keeps only rallies whose state matches the tab. A rally in neither the Briefing nor
			// the Deployed state shows on neither tab.
			if (state == PanelState.Open && rally.GetState() == Rally.RallyState.Briefing)
			{
				AddOpenRally(rally);
			}
			else if (state == PanelState.Deployed && rally.GetState() == Rally.RallyState.Deployed)
			{
				AddDeployedRally(rally);
            }
		}
	}

	private int GetAllianceRallyLimit()
	{
		Player player = Player.GetCurrentPlayer();

		int rallyLimit = RallyUtils.GetRallyLimit(player);

		return rallyLimit;
	}

	private void AddDeployedRally(Rally rally)
	{
		GameObject rallyObject = UnityUtils.InstantiateFromPrefab(deployedRallyComponent, scrollView);
		ComponentPanelDeployedRally rallyComponent = rallyObject.GetComponent<ComponentPanelDeployedRally>();
		// Tracking the row lets GetComponentPanelRally find it and ClearGameObjectList remove it.
		scrollElements.Add(rallyObject);
		rallyComponent.Init(rally, this);
	}

	private void AddOpenRally(Rally rally)
	{
		GameObject rallyObject = UnityUtils.InstantiateFromPrefab(openRallyComponent, scrollView);
		ComponentPanelOpenRally rallyComponent = rallyObject.GetComponent<ComponentPanelOpenRally>();
		scrollElements.Add(rallyObject);
		rallyComponent.Init(rally, this);
	}

	public void OnButtonCloseClick()
	{
		ActivityManager.Close(true);
	}

	private void SetOpenRalliesTab()
	{
		openRalliesActiveTab.SetActive(true);
		openRalliesInactiveTab.SetActive(false);

		deployedRalliesActiveTab.SetActive(false);
		deployedRalliesInactiveTab.SetActive(true);
	}

	public void OnOpenRalliesTabClick()
	{
		currentState = PanelState.Open;

		SetOpenRalliesTab();
		DisplayRallies(PanelState.Open);
	}

	private void SetDeployedRalliesTab()
	{
		openRalliesActiveTab.SetActive(false);
		openRalliesInactiveTab.SetActive(true);

		deployedRalliesActiveTab.SetActive(true);
		deployedRalliesInactiveTab.SetActive(false);
	}

	public void OnDeployedRalliesTabClick()
	{
		currentState = PanelState.Deployed;

		SetDeployedRalliesTab();
		DisplayRallies(PanelState.Deployed);
	}

	public void OnInfoButtonClick()
	{
		// Shows the info panel as a dialog, and its OnCloseClick goes back to this panel.
		ActivityManager.Show(infoPanel, PanelType.Dialog, false);
	}

	public override bool BlockInput()
	{
		return true;
	}
}
