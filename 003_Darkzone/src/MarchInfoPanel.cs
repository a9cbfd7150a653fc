/*
 * Shows a floating info panel for one march on the world map. SetMarch fills the title,
 * coordinates and report button from how the march owner relates to the current player and from
 * the march intent. It then starts a once-per-second coroutine that refreshes the countdown and
 * progress bar. March events from PlayerEvents are subscribed in Awake and removed in OnDestroy;
 * they refresh the stage label and timer or, on completion, clear a march selection and destroy
 * the panel. The march field is shared state, so SetMarch must run before any event or timer tick
 * reads it.
 */
using MeltaTro.Data;
using UnityEngine;
using BelsaNex.ClientUnity.Localization;
using UnityEngine.UI;
using MeltaTro.Utils;
using BelsaNex.ClientUnity.Data.Utils;
using System.Collections;
using BelsaNex.ClientFramework.Time;

public class MarchInfoPanel : MonoBehaviour, ITileInfoPanel
{
	public Text title;
	public Text marchOrigin;
	public Text marchDestination;
	public Text marchTimeRemaining;
	public Slider marchProgressBar;
	public Button marchReportButton;
	public Image attackIcon;
	public Text marchStatusText;
	public Image divider;

	/// <summary>
	/// The march last passed to SetMarch. OnMarchEvent compares incoming events against this exact
	/// instance, and the timer and status methods read it.
	/// </summary>
	public March march;

	/// <summary>
	/// Layout category returned by GetMarchPanelType. The base panel always reports Basic, and the
	/// detailed subclass maps intents onto the other three values.
	/// </summary>
	public enum MarchInfoPanelType
	{
		Basic,
		AssistOrGather,
		Attack,
		TradeOrScout
	}
	/// <summary>
	/// Subscribing here and unsubscribing in OnDestroy keeps the event list from holding a handler
	/// for a destroyed panel.
	/// </summary>
	public void Awake()
	{
		PlayerEvents events = PlayerEvents.Get();
		if (events != null)
		{
			events.MarchEvent += OnMarchEvent;
		}
	}
	public void OnDestroy()
	{
		PlayerEvents events = PlayerEvents.Get();
		if (events != null)
		{
			events.MarchEvent -= OnMarchEvent;
		}
	}
	public virtual void SetMarch(March march)
	{
		this.march = march;
		string titleText = LanguageContext.GetScriptLanguageEntry("march_text");
		// Hex color strings that go into rich-text color tags; they keep these defaults when no
		// branch below replaces them.
		string allianceColor = "FFFFFF";
		string actionText = "Idle";
		string actionColor = "FFFFFF";

		if (attackIcon != null) { attackIcon.gameObject.SetActive(false); }
		
		MarchResources marchResources = ResourceManager.GetMarchResources();

		// The owner's relationship to the current player decides the title and divider: own march,
		// same alliance, other alliance, or an owner with no alliance.
		if (march.GetOwner().IsCurrentPlayer())
		{
			titleText = LanguageContext.GetScriptLanguageEntry("your_deployment_text");
			divider.sprite = marchResources.dropShipDividerFriendly;

			if (marchReportButton != null)
			{
				// The report button is offered only on the player's own marches, and not for
				// Origin or Delivery intents.
				if(march.Intent != MarchIntent.Origin && march.Intent != MarchIntent.Delivery)
				{
					marchReportButton.gameObject.SetActive(true);
					marchReportButton.onClick.AddListener(OnInfoClick);
				}
				else
				{
					marchReportButton.gameObject.SetActive(false);
				}
			}
		}
		else if (march.GetOwner().HasAlliance())
		{
			long cid = Player.GetCurrentPlayer().allianceUID.GetUniqueId();
			// Alliances are compared by unique id, not by object reference. In the other-alliance
			// branch, a marker color matching neither pact nor enemy keeps the default title color
			// and leaves the divider sprite as it was.
			if (cid == march.GetOwner().NetworkAlliance.GetUniqueIdObject().GetUniqueId())
			{
				titleText = LanguageContext.GetScriptLanguageEntry("ally_deployment_text");
				divider.sprite = marchResources.dropShipDividerFriendly;
			}
			else
			{
				titleText = LanguageContext.GetScriptLanguageEntry("enemy_deployment_text");
				Color allianceMarkerColor = AllianceUtils.AllianceColor(Player.GetCurrentPlayer(), march.GetOwner());
				if (allianceMarkerColor == TextUtils.pactColor)
				{
					allianceColor = TextUtils.pactHex;
					divider.sprite = marchResources.dropShipDividerNap;
				}
				else if (allianceMarkerColor == TextUtils.enemyColor)
				{
					allianceColor = TextUtils.enemyHex;
					divider.sprite = marchResources.dropShipDividerUnfriendly;
				}
			}

			if (marchReportButton != null)
			{
				marchReportButton.gameObject.SetActive(false);
				marchReportButton.onClick.RemoveListener(OnInfoClick);
			}
		}
		else
		{
			titleText = LanguageContext.GetScriptLanguageEntry("enemy_deployment_text");
			allianceColor = "FF2717";
			divider.sprite = marchResources.dropShipDividerUnfriendly;
			if (marchReportButton != null)
			{
				marchReportButton.gameObject.SetActive(false);
				marchReportButton.onClick.RemoveListener(OnInfoClick);
			}
		}

		// Picks the localized action word and its color; intents without a case keep the default
		// "Idle" text and default color.
		switch (march.Intent)
		{
			case MarchIntent.Assist:
				actionText = LanguageContext.GetScriptLanguageEntry("assist_text");
				actionColor = TextUtils.highlightedHex;
				break;
			case MarchIntent.AttackMarch:
			case MarchIntent.AttackPlayerRaid:
			case MarchIntent.AttackPlayerDestroy:
			case MarchIntent.AttackPlayerCapture:
			case MarchIntent.AttackNpc:
				actionText = LanguageContext.GetScriptLanguageEntry("attack_text");
				actionColor = TextUtils.secondary2Hex;
				if(attackIcon != null) { attackIcon.gameObject.SetActive(true); }
				break;
			case MarchIntent.AttackScout:
				actionText = LanguageContext.GetScriptLanguageEntry("scout_text");
				actionColor = TextUtils.secondary2Hex;
				break;
			case MarchIntent.Contest:
				actionText = LanguageContext.GetScriptLanguageEntry("contest_text");
				actionColor = TextUtils.secondary2Hex;
				break;
			case MarchIntent.Delivery:
				actionText = LanguageContext.GetScriptLanguageEntry("trade_text");
				actionColor = TextUtils.highlightedHex;
				break;
			case MarchIntent.Gather:
				actionText = LanguageContext.GetScriptLanguageEntry("gather_text");
				actionColor = TextUtils.highlightedHex;
				break;
			case MarchIntent.Prisoner:
				actionText = LanguageContext.GetScriptLanguageEntry("prisoner_text");
				actionColor = TextUtils.highlightedHex;
				break;
			case MarchIntent.JoinRally:
				actionText = LanguageContext.GetScriptLanguageEntry("rally_join_text");
				actionColor = TextUtils.highlightedHex;
				break;
			case MarchIntent.Rally:
				actionText = LanguageContext.GetScriptLanguageEntry("rally_text");
				actionColor = TextUtils.secondary2Hex;
				break;
			case MarchIntent.Transfer:
				actionText = LanguageContext.GetScriptLanguageEntry("transfer_text");
				actionColor = TextUtils.highlightedHex;
				break;
			case MarchIntent.Build:
				actionText = LanguageContext.GetScriptLanguageEntry("build_text");
				actionColor = TextUtils.highlightedHex;
				break;
			case MarchIntent.Secure:
				actionText = LanguageContext.GetScriptLanguageEntry("secure_text");
				actionColor = TextUtils.highlightedHex;
				break;
			default:
				break;
		}

		// Builds rich text of the form <color=A>TITLE</color> | <color=B>ACTION</color>, with both
		// halves upper-cased.
		title.text = "<color=" + allianceColor + ">" + titleText.ToUpper() + "</color> | <color=" + actionColor + ">" + actionText.ToUpper() + "</color>";
		marchOrigin.text = "[" + march.StartX + ", " + march.StartY + "]";
		marchDestination.text = "[" + march.DestinationX + ", " + march.DestinationY + "]";

		// Sets the stage label once now; later stage changes arrive through OnMarchEvent.
		OnMarchStateChange();

		StartCoroutine(UpdateMarchProgress(march, 1.0f));
	}

	/// <summary>
	/// Runs while the object stays active, refreshing every updateDelay seconds. When a tick reads
	/// exactly zero seconds remaining, it clears any march selection and destroys the panel.
	/// </summary>
	private IEnumerator UpdateMarchProgress(March march, float updateDelay)
	{
		while (gameObject.activeSelf)
		{
			UpdateMarchTimeOnly();
			if ((march.StageCompleteTime - TimerManager.GetServerTimeSeconds()) == 0)
			{
				if (WorldSelectionController.GetSelectionController().selection.HasMarchSelection())
				{
					WorldSelectionController.GetSelectionController().selection.Deselect();
				}
				Destroy(gameObject);
			}
			yield return new WaitForSeconds(updateDelay);
		}
	}

	private void UpdateMarchTimeOnly()
	{
		long timeRemaining = march.StageCompleteTime - TimerManager.GetServerTimeSeconds();
		// A securing march in its interacting stage is shown as open-ended: an infinity sign and a
		// hidden progress bar.
		if(march.Intent == MarchIntent.Secure && march.Stage == MarchStage.Interacting)
		{
			marchTimeRemaining.text = "∞";
			marchProgressBar.gameObject.SetActive(false);
		}
		else if (timeRemaining >= 0)
		{
			marchTimeRemaining.text = TimeUtils.GetTimeDurationText(timeRemaining);
		}
		else
		{
			marchTimeRemaining.text = LanguageContext.GetScriptLanguageEntry("calculating_text");
		}

		// Fraction of the stage elapsed: a stage from 100 to 160 at time 130 gives 30 / 60 = 0.5.
		// The Slider clamps values outside its range.
		long totalMarchTime = march.StageCompleteTime - march.StageStartTime;
		long currentMarchTime = TimerManager.GetServerTimeSeconds() - march.StageStartTime;
		float amountOfMarchComplete = (float)currentMarchTime / totalMarchTime;
		marchProgressBar.value = amountOfMarchComplete;
	}

	/// <summary>
	/// Handles every march event from PlayerEvents; events for other marches are ignored.
	/// </summary>
	private void OnMarchEvent(object sender, System.EventArgs e)
	{
		// Guards against events arriving for a panel that is already destroyed.
		if (this.IsDestroyed())
		{
			return;
		}

		// The cast throws if the sender raises a different EventArgs type on MarchEvent.
		MarchEventArgs args = (MarchEventArgs)e;
		// Matching is by object identity, not by march id.
		if (!ReferenceEquals(args.March, march))
		{
			return;
		}

		// Completion tears the panel down; any other event type re-reads the stage and time.
		if (args.EventType == MarchEventArgs.MarchEventType.MarchComplete)
		{
			if (WorldSelectionController.GetSelectionController().selection.HasMarchSelection())
			{
				WorldSelectionController.GetSelectionController().selection.Deselect();
				//Remove the March info panel after resolving the march causing it to inactive
			}
			Destroy(gameObject);
		}
		else
		{
			OnMarchStateChange();
			UpdateMarchTimeOnly();
		}
	}

	/// <summary>
	/// Writes the stage label from the march stage and, while interacting, from the intent. Unknown
	/// stages leave the label unchanged, and a panel without a status label skips the method.
	/// </summary>
	public void OnMarchStateChange()
	{
		if (marchStatusText == null)
		{
			return;
		}
		switch (march.Stage)
		{
			case MarchStage.Marching:
				marchStatusText.text = LanguageContext.GetScriptLanguageEntry("arrival_time_text");
				break;
			case MarchStage.Interacting:
				if (march.Intent == MarchIntent.Contest)
				{
					marchStatusText.text = LanguageContext.GetScriptLanguageEntry("contesting_text");
				}
				else if (march.Intent == MarchIntent.Secure)
				{
					marchStatusText.text = LanguageContext.GetScriptLanguageEntry("securing_text");
				}
				else if (march.Intent == MarchIntent.Gather)
				{
					marchStatusText.text = LanguageContext.GetScriptLanguageEntry("gathering_text");
				}
				else if (march.Intent == MarchIntent.AttackMarch ||
					march.Intent == MarchIntent.AttackNpc ||
					march.Intent == MarchIntent.AttackPlayerCapture ||
					march.Intent == MarchIntent.AttackPlayerDestroy ||
					march.Intent == MarchIntent.AttackPlayerRaid ||
					march.Intent == MarchIntent.Rally)
				{
					marchStatusText.text = LanguageContext.GetScriptLanguageEntry("attack_text");
				}
				else if (march.Intent == MarchIntent.Origin)
				{
					marchStatusText.text = LanguageContext.GetScriptLanguageEntry("scout_text");
				}
				else if (march.Intent == MarchIntent.JoinRally)
				{
					marchStatusText.text = LanguageContext.GetScriptLanguageEntry("rally_join_text");
				}
				else
				{
					marchStatusText.text = LanguageContext.GetScriptLanguageEntry("interacting_text");
				}
				break;
			case MarchStage.Returning:
				marchStatusText.text = LanguageContext.GetScriptLanguageEntry("returning_deployment_text");
				break;
			default:
				break;
		}
	}
	/// <summary>
	/// Base panels report Basic; MarchInfoPanelDetailed returns a type chosen per intent.
	/// </summary>
	public virtual MarchInfoPanelType GetMarchPanelType()
	{
		return MarchInfoPanelType.Basic;
	}
	// On RALLY show the rally panel. Otherwise, show the troop info panel
	public void OnInfoClick()
	{
		// Clears the world selection before the troop panel opens.
		WorldSelectionController.GetSelectionController().selection.Deselect();
		if (march.Intent == MarchIntent.Rally)
		{
			// Both branches reuse the single panel instance held on the main HUD, re-initialised
			// with this march and shown on the world map.
			RallyTroopInformationPanel panel = UIController.GetUIController().mainHudPanel.rallyTroopInformationPanel;
			panel.Init(march, false);
			BelsaNex.ClientUnity.Activity.ActivityManager.Show(panel, PanelType.WORLD_MAP, false);
		}
		else
		{
			DeploymentTroopInformationPanel panel = UIController.GetUIController().mainHudPanel.deploymentPanel.troopInformationPanel;
			panel.Init(march);
			BelsaNex.ClientUnity.Activity.ActivityManager.Show(panel, PanelType.WORLD_MAP, false);
		}
	}
	/// <summary>
	/// Reports March as the tile panel kind through the interface; it is virtual so subclasses can
	/// change it.
	/// </summary>
	public virtual TileInfoPanelType GetPanelType()
	{
		return TileInfoPanelType.March;
	}
	/// <summary>
	/// Lets ITileInfoPanel callers reach the panel's GameObject.
	/// </summary>
	public GameObject GetGameObject()
	{
		return gameObject;
	}
}
