/*
 * Shows a secured mothership's peace countdown, its leading alliance, the realm leader and the
 * other title holders. Init saves the lock time, starts a once-per-second RefreshTimer, fills in
 * the alliance name and tag, and asks the server for the realm's titles. When they arrive,
 * OnTitlesRecieved moves the realm leader into the name and profile header and passes the
 * remaining players to the WonderPlayerTitlesPanel. The info buttons open popups through
 * UIController. OnDisable stops the timer, and OnCloseClick clears the profile button's listeners.
 */
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using MeltaTro.Data;
using MeltaTro.Utils;
using Scripts.UI.Wonder;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WonderSecuredPanel : WindowPanel
{
    public WonderPlayerTitlesPanel panel;
    public Text allianceName;
    public Text allianceTag;
    public Text peaceTimer;
    public Text playerName;
    public Image playerNameSpinner;
    public Text buffSubtitle;
    public Image titleIcon;
    public Button stateInfoButton;
    public Button defenderInfoButton;
    public Button profileButton;

    /// <summary>
    /// The server-time second at which the lock ends; RefreshTimer counts down to it.
    /// </summary>
    private long lockTime;
    private Location mothership;

    private void Start ()
    {
        stateInfoButton.onClick.AddListener (OnStateInfoClick);
        defenderInfoButton.onClick.AddListener (OnDefenderInfoClick);
    }

    public void Init (long realmUid, Location mothership)
    {
        lockTime = mothership.LockTime;
        this.mothership = mothership;
        // The IsInvoking check stops a repeated Init from starting a second one-second timer on
        // top of the first.
        if (!IsInvoking ("RefreshTimer")) {
            InvokeRepeating ("RefreshTimer", 0.0f, 1.0f);
        }

        WonderUtils.UpdateLeadingAllianceInfo (mothership, allianceName, allianceTag);

        RealmRetrieveTitlesTask task = new RealmRetrieveTitlesTask (realmUid);
        // The name spinner and the result handler are set up only when the request actually
        // started; otherwise the name text stays as it was.
        if (task.Execute ()) {
            task.TitlesReceivedEvent += OnTitlesRecieved;
            playerName.gameObject.SetActive (false);
            playerNameSpinner.gameObject.SetActive (true);
        }
    }

    private void OnTitlesRecieved (object sender, EventArgs e)
    {
        RealmTitlesEvent titlesEvent = e as RealmTitlesEvent;
        List<Player> titlePlayerList = titlesEvent.players;

        string realmLeaderTitle = AllianceUtils.GetMotherShipLeaderTitle ();

        // The leader is the first player whose title subtype matches the mothership leader title;
        // players without a title are skipped.
        int index = titlePlayerList.FindIndex ((Player p) =>
            p.Title != null && p.Title.Subtype.Equals (realmLeaderTitle)
        );

        if (index >= 0) {
            Player realmLeader = titlePlayerList [index];
            profileButton.onClick.AddListener (() => {
                OnProfileButtonClick (realmLeader);
            });
            playerName.text = realmLeader.GetDisplayName ();
            // The leader is removed from the list, so the titles panel below the header lists only
            // the other holders.
            titlePlayerList.RemoveAt (index);
        }

        playerName.gameObject.SetActive (true);
        playerNameSpinner.gameObject.SetActive (false);
        // ClearTitlesList shows the spinner and removes the old rows; Init then hides the spinner
        // and builds the new rows.
        panel.ClearTitlesList ();
        panel.Init (mothership, titlePlayerList);
    }

    private void RefreshTimer ()
    {
        // The hours include whole days so the timer does not wrap at 24, e.g. 90000 seconds left
        // gives Days 1 and Hours 1, shown as "25:00:00".
        long seconds = lockTime - TimerManager.GetServerTimeSeconds ();
        TimeSpan t = TimeSpan.FromSeconds (seconds);
        string formattedTime = string.Format ("{0:D2}:{1:D2}:{2:D2}", t.Hours + (t.Days * 24), t.Minutes, t.Seconds);
        peaceTimer.text = formattedTime;
    }

    private void OnStateInfoClick ()
    {
        UIController uiController = UIController.GetUIController ();
        if (uiController == null) {
            return;
        }
        GameObject infoPanel = uiController.wonderPanelContainer.GetObject (uiController.wonderPanelContainer.wonderStateInfoPanel);
        WonderStateInfoPanel testPanel = infoPanel.GetComponent<WonderStateInfoPanel> ();

        if (testPanel != null) {
            testPanel.Init (MothershipStatusType.Secured);
            ActivityManager.Show (testPanel, PanelType.Popup);
        }
    }

    private void OnProfileButtonClick (Player titlePlayer)
    {
        UIController uiController = UIController.GetUIController ();
        if (uiController == null) {
            return;
        }

        PlayerProfileCompact pp = uiController.playerProfileCompact;
        pp.Init (titlePlayer);

        ActivityManager.Show (pp, PanelType.Popup);
    }

    private void OnDefenderInfoClick ()
    {
        UIController uiController = UIController.GetUIController ();
        if (uiController == null) {
            return;
        }

        GameObject infoPanel = uiController.wonderPanelContainer.GetObject (uiController.wonderPanelContainer.defenderOfMeltaTroInfoPanel);
        WonderDefenderInfoPanel testPanel = infoPanel.GetComponent<WonderDefenderInfoPanel> ();

        if (testPanel != null) {
            testPanel.Init (true);
            ActivityManager.Show (testPanel, PanelType.Popup);
        }
    }

    public void OnCloseClick ()
    {
        // OnTitlesRecieved adds a new profile listener each time titles arrive, so clearing them
        // here stops an old leader's handler from running on a later open.
        profileButton.onClick.RemoveAllListeners ();
        ActivityManager.Close (true);
    }

    private void OnDisable ()
    {
        // The timer stops while the panel is hidden; the next Init starts it again.
        if (IsInvoking ("RefreshTimer")) {
            CancelInvoke ("RefreshTimer");
        }
    }

    public override bool BlockInput ()
    {
        return true;
    }
}
