/*
 * Window for a mothership held by an alliance. Init stores the mothership and grid data, shows the
 * leading alliance, starts a once-per-second elapsed-control timer, opens the contenders tab and
 * requests the realm's titled players. When the titles arrive, the realm leader is taken out of
 * the list into the name label and profile button, and the remaining players feed the titles tab.
 * The two tab methods swap the sub-panels and their toggle buttons. Disabling the window clears
 * the player list and stops the timer.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using MeltaTro.Data;
using MeltaTro.Utils;
using Scripts.UI.Wonder;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using UnityEngine.UI;
using Localization = BelsaNex.ClientUnity.Localization;

public class WonderControlledPanel : WindowPanel
{
	public WonderContendersPanel contendersPanel;
	public WonderPlayerTitlesPanel playerTitlesPanel;

	public Button seeTitlesButton;
	public Button seeContendersButton;
	public Text playerName;
	public Image playerNameSpinner;
	public Text controlledTimerLabel;

	public Text allianceName;
	public Text allianceTag;

	public Button defenderInfoButton;
	public Button stateInfoButton;
	public Button profileButton;

	private Location mothership;
	private RealmGridData gridData;
	/// <summary>
	/// Filled by OnTitlesRecieved with the realm leader removed; it stays null until then and is
	/// passed as-is to the titles tab.
	/// </summary>
	private List<Player> titlePlayers;
	
	private void Start()
	{
		seeContendersButton.onClick.AddListener(TabToContenders);
		seeTitlesButton.onClick.AddListener(TabToTitles);
		defenderInfoButton.onClick.AddListener(OnDefenderInfoClick);
		stateInfoButton.onClick.AddListener(OnStateInfoClick);
	}

	private void OnDisable()
	{
		if (titlePlayers != null)
		{
			titlePlayers.Clear();
		}
		// Stops the repeating RefreshTimer while the window is hidden; Init starts it again.
		CancelInvoke();
	}

    public void Init(Location mothership, RealmGridData gridData)
    {
		this.mothership = mothership;
		this.gridData = gridData;

		WonderUtils.UpdateLeadingAllianceInfo(mothership, allianceName, allianceTag);

		// This guard prevents a second repeating invoke when Init runs again while the timer is
		// active.
		if (!IsInvoking("RefreshTimer"))
		{
			InvokeRepeating("RefreshTimer", 0.0f, 1f);
		}
		TabToContenders();

		//load in the titles that players in the realm have and start them off loading
		RealmRetrieveTitlesTask register = new RealmRetrieveTitlesTask(gridData.realmUid);
		// The handler is subscribed and the spinner shown only when Execute returns true;
		// otherwise the name label keeps its current state.
		if (register.Execute())
		{
			register.TitlesReceivedEvent += OnTitlesRecieved;
			playerName.gameObject.SetActive(false);
			playerNameSpinner.gameObject.SetActive(true);
			playerTitlesPanel.ClearTitlesList();
		}
	}

	private void RefreshTimer()
	{
        // Seconds since the mothership's LockTime, measured on the server clock.
        long elapsedTime = BelsaNex.ClientFramework.Time.TimerManager.GetServerTimeSeconds() - mothership.LockTime;
		System.TimeSpan time = System.TimeSpan.FromSeconds(elapsedTime);

		// Under one day the timer shows hours, minutes and seconds; Days*24 adds nothing here.
		// Example: 3725 s shows 01, 02 and 05 with the localized suffixes.
		if (time.Days < 1)
		{
			string elapsedTimer = string.Format("{0:D2}" + Localization.LanguageContext.GetScriptLanguageEntry("hours_short") + " {1:D2}" + Localization.LanguageContext.GetScriptLanguageEntry("minutes_short") + " {2:D2}" + Localization.LanguageContext.GetScriptLanguageEntry("seconds_short"),
				time.Hours + (time.Days * 24),
				time.Minutes,
				time.Seconds);
			controlledTimerLabel.text = elapsedTimer;
		}
		else if (time.Days < 7)
		{
            // From one to six days the timer shows days, hours and minutes, and seconds are
            // dropped.
            string elapsedTimer = string.Format("{0:D2}" + Localization.LanguageContext.GetScriptLanguageEntry("days_short") + " {1:D2}" + Localization.LanguageContext.GetScriptLanguageEntry("hours_short") + " {2:D2}" + Localization.LanguageContext.GetScriptLanguageEntry("minutes_short"),
				time.Days,
				time.Hours,
				time.Minutes);
			controlledTimerLabel.text = elapsedTimer;
		}
		else
		{
			// From seven days on, the timer shows weeks, leftover days and hours. Example: 23 days
			// and 4 hours gives 3 weeks, 2 days and 04 hours.
			int weeks = time.Days / 7;
			int days = time.Days % 7;
            string elapsedTimer;
            // The two branches differ only in the format specifier used for the week count.
            if (weeks < 10)
            {
                elapsedTimer = string.Format("{0:D1}" + Localization.LanguageContext.GetScriptLanguageEntry("short_week") + " {1:D1}" + Localization.LanguageContext.GetScriptLanguageEntry("days_short") + " {2:D2}" + Localization.LanguageContext.GetScriptLanguageEntry("hours_short"),
                weeks,
                days,
                time.Hours);
            }
            else
            {
                elapsedTimer = string.Format("{0:D2}" + Localization.LanguageContext.GetScriptLanguageEntry("short_week") + " {1:D1}" + Localization.LanguageContext.GetScriptLanguageEntry("days_short") + " {2:D2}" + Localization.LanguageContext.GetScriptLanguageEntry("hours_short"),
                weeks,
                days,
                time.Hours);
            }

			controlledTimerLabel.text = elapsedTimer;
		}
	}

	private void TabToContenders()
	{
		contendersPanel.gameObject.SetActive(true);
		seeContendersButton.gameObject.SetActive(false);
		playerTitlesPanel.gameObject.SetActive(false);
		seeTitlesButton.gameObject.SetActive(true);

		// The contenders panel is rebuilt each time this tab is shown.
		contendersPanel.Init(mothership, gridData);
	}

	private void TabToTitles()
	{
		contendersPanel.gameObject.SetActive(false);
		seeContendersButton.gameObject.SetActive(true);
		playerTitlesPanel.gameObject.SetActive(true);
		seeTitlesButton.gameObject.SetActive(false);

		// titlePlayers is still null if the titles have not yet arrived.
		playerTitlesPanel.Init(mothership, titlePlayers); 
	}

	private void OnTitlesRecieved(object sender, System.EventArgs e)
	{
		RealmTitlesEvent realmTitlesEvent = e as RealmTitlesEvent;
		// The cast uses as, so the event args must be a RealmTitlesEvent for this line to succeed.
		titlePlayers = realmTitlesEvent.players;

		string realmLeaderTitle = AllianceUtils.GetMotherShipLeaderTitle();
		// The realm leader is the first player whose title subtype equals the mothership leader
		// title.
		int index = titlePlayers.FindIndex(
				delegate (Player p)
				{
					return p.Title != null && p.Title.Subtype.Equals(realmLeaderTitle);
				}
			);
        if (index >= 0)
        {
            Player realmLeader = titlePlayers[index];
            // The listener is added each time titles arrive; listeners are removed only in
            // OnCloseClick.
            profileButton.onClick.AddListener(() => { OnProfileButtonClick(realmLeader); });
            playerName.text = realmLeader.GetDisplayName();
            // The leader is removed so the titles tab lists only the other titled players.
            titlePlayers.RemoveAt(index);
        }

        // The spinner is hidden even when no leader was found; the name label then keeps its
        // previous text.
        playerName.gameObject.SetActive(true);
		playerNameSpinner.gameObject.SetActive(false);
	}

	private void OnProfileButtonClick(MeltaTro.Data.Player titlePlayer)
	{
		UIController uiController = UIController.GetUIController();
		if (uiController == null)
		{
			return;
		}

		PlayerProfileCompact playerDetails = uiController.playerProfileCompact;
		playerDetails.Init(titlePlayer);
		 
		ActivityManager.Show(playerDetails, PanelType.POPUP);
	}

	private void OnStateInfoClick()
	{
		UIController uiController = UIController.GetUIController();
		if (uiController == null)
		{
			return;
		}

		GameObject panelObject = uiController.wonderPanelContainer.GetObject(uiController.wonderPanelContainer.wonderStateInfoPanel);
		WonderStateInfoPanel panel = panelObject.GetComponent<WonderStateInfoPanel>();
		if (panel != null)
		{
			panel.Init(MothershipStatusType.Controlled);
			ActivityManager.Show(panel, PanelType.POPUP);
		}
	}

	private void OnDefenderInfoClick()
	{
		UIController uiController = UIController.GetUIController();
		if (uiController == null)
		{
			return;
		}

		GameObject panelObject = uiController.wonderPanelContainer.GetObject(uiController.wonderPanelContainer.defenderOfMeltaTroInfoPanel);
		WonderDefenderInfoPanel panel = panelObject.GetComponent<WonderDefenderInfoPanel>();
		if (panel != null)
		{
			// The defender panel is opened with its background enabled.
			panel.Init(true);
			ActivityManager.Show(panel, PanelType.POPUP);
		}
	}

	public void OnCloseClick()
	{
		// Removes the realm-leader profile listener added in OnTitlesRecieved.
		profileButton.onClick.RemoveAllListeners();
		ActivityManager.Close(true);
	}

	public override bool BlockInput()
	{
		return true;
	}
}
