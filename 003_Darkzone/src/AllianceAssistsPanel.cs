/*
 * Runs the alliance assists window, which lists the help requests from other alliance members that
 * the local player can still help with, and a button to help all of them at once. CheckHelpList
 * filters the alliance's requests into the shared newHelpRequest list. UpdateAssistsDisplays
 * refreshes the count text and the button from that list, and CreateAllianceAssistRequests spawns
 * one row per entry. OnAllianceEvent keeps the rows in step with alliance events while the panel
 * is enabled, then recounts. Rows are owned through spawnedAssistObjects and destroyed on disable
 * or before each rebuild.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using LibJsonSchema;
using MeltaTro.Data;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AllianceAssistsPanel : WindowPanel
{
    /// <summary>
    /// Rows spawned by this panel. It is emptied on disable and at the start of each rebuild, and
    /// it is searched by request id in GetAllianceAssistPanel.
    /// </summary>
    private List<GameObject> spawnedAssistObjects = new List<GameObject> ();
    public Text allianceMemberRequestingAssists;
    public Button assistAllAllianceMemberButton;
    public GameObject assistAllianceScrollView;
    public GameObject assistPrefab;
    /// <summary>
    /// Filtered requests shared by several methods. CheckHelpList clears and refills this same
    /// instance and returns it, so any caller holding the returned list sees later refills.
    /// </summary>
    List<AllianceHelpRequest> newHelpRequest = new List<AllianceHelpRequest> ();
    private Alliance alliance;
    private GameObject helpedToast;
    public GameObject helpedToastPrefab;
    /// <summary>
    /// Localization key; the attribute supplies the default text, whose {0} receives the colored
    /// count.
    /// </summary>
    [Translate ("Alliance Members to Assist: {0}")]
    public const string allianceMembersToAssistString = "alliance_members_to_assist";

    public void OnEnable ()
    {
        PlayerEvents.HandlePlayerEvents (events =>
        {
            events.AllianceEvent += OnAllianceEvent;
        });
        assistAllAllianceMemberButton.onClick.AddListener (AssistAllButtonClick);

        // Drops any filtered list left from the last time the panel was open, before PopulatePanel
        // rebuilds it.
        newHelpRequest.Clear ();
        PopulatePanel ();
    }

    public void OnDisable ()
    {
        PlayerEvents.HandlePlayerEvents (events =>
        {
            events.AllianceEvent -= OnAllianceEvent;
        });
        assistAllAllianceMemberButton.onClick.RemoveListener (AssistAllButtonClick);
        UnityUtils.ClearGameObjectList (spawnedAssistObjects);
    }

    /// <summary>
    /// Order matters here: UpdateAssistsDisplays reaches CheckHelpList, which fills newHelpRequest,
    /// and CreateAllianceAssistRequests then spawns rows from that list. Without an alliance
    /// nothing is refreshed.
    /// </summary>
    public void PopulatePanel ()
    {
        Player player = Player.GetCurrentPlayer ();
        if (player == null || !player.HasAlliance ())
        {
            return;
        }

        UpdateAssistsDisplays ();
        CreateAllianceAssistRequests ();
    }

    private void UpdateAllianceMembersToAssist ()
    {
        List<AllianceHelpRequest> helpRequests = CheckHelpList ();
        int assistNeeded = helpRequests.Count;
        string toAssist = LanguageContext.GetScriptLanguageEntry (allianceMembersToAssistString);
        // With 3 open requests the text reads "Alliance Members to Assist: " followed by 3 wrapped
        // in the light blue color tag.
        allianceMemberRequestingAssists.text = (string.Format (toAssist, "<color=#9AD5FEFF>" + assistNeeded + "</color>"));
        var isActive = (assistNeeded > 0);
        ButtonUtils.ChangeButtonType (isActive ? ButtonType.CommunicationsAssistAll : ButtonType.CommunicationsAssistAllDisabled, assistAllAllianceMemberButton);
    }

    /// <summary>
    /// Builds rows only from the already filtered newHelpRequest; it does not filter again apart
    /// from skipping requests that are full.
    /// </summary>
    private void CreateAllianceAssistRequests ()
    {
        UnityUtils.ClearGameObjectList (spawnedAssistObjects);
        List<AllianceHelpRequest> assistList = newHelpRequest;

        Player player = Player.GetCurrentPlayer ();
        if (player == null || !player.HasAlliance ())
        {
            return;
        }

        for (int i = 0; i < assistList.Count; i++)
        {
            AllianceHelpRequest assistRequest = assistList[i];
            if (assistRequest.helpers.Count >= assistRequest.Limit)
            {
                continue;
            }

            // The cap is the alliance's maximum member count times GetHelpRequestLimit. For
            // example, 50 members and a limit of 3 give 150. Once more than 150 rows exist, every
            // row is destroyed, and the loop goes on with the next request.
            if (spawnedAssistObjects.Count 
                > player.NetworkAlliance.NetworkMaxMemberCount * GetHelpRequestLimit ())
            {
                LogUtils.LogWarning ("Number of assist requests greater than max");
                UnityUtils.ClearGameObjectList (spawnedAssistObjects);
                continue;
            }

            AddAssist (assistRequest);

            UpdateAssistAllButton ();
        }
    }

    /// <summary>
    /// Each row raises AssistClicked when it is clicked. That event refreshes this panel's help-all
    /// button and the HUD help notification.
    /// </summary>
    private void AddAssist (AllianceHelpRequest assist)
    {
        GameObject assistGameObject = UnityUtils.Instantiate (assistPrefab, assistAllianceScrollView);
        spawnedAssistObjects.Add (assistGameObject);
        ComponentAllianceAssistPanel allianceAssist = assistGameObject.GetComponent<ComponentAllianceAssistPanel> ();
        allianceAssist.SetAssist (assist);
        allianceAssist.AssistClicked += UpdateAssistAllButton;
        allianceAssist.AssistClicked += UpdateHelpNotifications;
    }

    private void UpdateHelpNotifications ()
    {
        UIController uiController = UIController.GetUIController ();
        if (uiController.mainHudPanel.GetCurrentHUD ().allianceHelpPanel != null)
        {
            uiController.mainHudPanel.GetCurrentHUD ().allianceHelpPanel.UpdateNotification ();
        }
        else
        {
            LogUtils.LogError ("Alliance Help Panel is null");
        }
    }

    /// <summary>
    /// Keeps only requests that have fewer helpers than their limit, that the local player has not
    /// helped yet, and that another player made. Returns null when there is no current player or
    /// alliance. Otherwise it returns newHelpRequest, which may be empty.
    /// </summary>
    public List<AllianceHelpRequest> CheckHelpList ()
    {
        Player player = Player.GetCurrentPlayer ();
        if (player == null || !player.HasAlliance ())
        {
            return null;
        }
        alliance = player.NetworkAlliance;

        newHelpRequest.Clear ();

        List<AllianceHelpRequest> assistList = alliance.helpRequests;

        for (int i = 0; i < assistList.Count; i ++)
        {
            AllianceHelpRequest assist = assistList[i];

            //Check if help request is at full help capacity
            if (assist.helpers.Count >= assist.Limit)
            {
                continue;
            }

            //Check if the local player has already helped this request
            if (assist.helpers.Exists (AllianceHelpRequest.AlreadyHelpedPredicate))
            {
                continue;
            }

            //Check if the request is made by the local player
            if (assist.Player == player.UniqueId)
            {
                continue;
            }

            newHelpRequest.Add (assist);
        }
        return newHelpRequest;
    }

    /// <summary>
    /// Reads the cached newHelpRequest count without filtering again, so it reflects the last
    /// CheckHelpList call.
    /// </summary>
    private void UpdateAssistAllButton ()
    {
        var helpNeededCount = newHelpRequest.Count;
        bool isActive = helpNeededCount > 0;
        ButtonUtils.ChangeButtonType (isActive ? ButtonType.CommunicationsAssistAll : ButtonType.CommunicationsAssistAllDisabled, assistAllAllianceMemberButton);
    }

    private void AssistAllButtonClick ()
    {
        // Filters again before sending, so a press with nothing to help sends no task.
        var helpNeededCount = CheckHelpList ().Count;
        bool isActive = true;
        if (helpNeededCount == 0)
        {
            isActive = false;
            return;
        }

        AllianceHelpAllTask helpAllTask = new AllianceHelpAllTask ();
        // On success every row starts its ClearComponent coroutine by name. On failure only a
        // warning is logged, and in both cases the displays are recounted afterwards.
        if (helpAllTask.Execute ())
        {
            ButtonUtils.ChangeButtonType (isActive ? ButtonType.CommunicationsAssistAll : ButtonType.CommunicationsAssistAllDisabled, assistAllAllianceMemberButton);
            foreach (GameObject assistObject in spawnedAssistObjects)
            {
                if (assistObject != null)
                {
                    assistObject.GetComponent <ComponentAllianceAssistPanel> ().StartCoroutine ("ClearComponent");
                }
            }
        }
        else
        {
            LogUtils.LogWarning ("Failed to execute Assist All task");
        }
        //Update the helps remaining after executing the help all task
        UpdateAssistsDisplays ();
    }

    /// <summary>
    /// Ignores events that arrive after this object is destroyed. Every handled event type ends in
    /// UpdateAssistsDisplays, which refilters newHelpRequest and resets the button.
    /// </summary>
    private void OnAllianceEvent (object sender, System.EventArgs e)
    {
        if (this.IsDestroyed ())
        {
            return;
        }

        AllianceEventArgs eventArgs = e as AllianceEventArgs;

        switch (eventArgs.EventType)
        {
            case AllianceEventType.HelpResponseReceived:
                foreach (GameObject assistObject in spawnedAssistObjects)
                {
                    if (assistObject != null)
                    {
                        assistObject.GetComponent<ComponentAllianceAssistPanel>().UpdateAssistProgress();
                    }
                }
                break;
            case AllianceEventType.HelpAdded:
                AllianceHelpRequestEventArgs helpAddedEvent = eventArgs as AllianceHelpRequestEventArgs;
                // Added only if it passes the same checks as CheckHelpList.
                AllianceHelpRequest addedRequest = helpAddedEvent.Request;
                Player localPlayer = Player.GetCurrentPlayer ();
                // Mirrors the CheckHelpList filters for a single new request, so that only rows
                // the local player can act on are spawned.
                if (localPlayer != null
                    && addedRequest.Player != localPlayer.UniqueId
                    && addedRequest.helpers.Count < addedRequest.Limit
                    && !addedRequest.helpers.Exists (AllianceHelpRequest.AlreadyHelpedPredicate))
                {
                    AddAssist (addedRequest);
                }
                break;
            case AllianceEventType.HelpRemove:
                AllianceNumberEventArgs helpRemovedEvent = eventArgs as AllianceNumberEventArgs;
                // The event carries the request id, which is matched against each row's request; a
                // request with no row is ignored.
                ComponentAllianceAssistPanel assistPanel = GetAllianceAssistPanel (helpRemovedEvent.Number);
                if (assistPanel != null)
                {
                    assistPanel.UpdateAssistProgress ();
                    assistPanel.StartCoroutine ("ClearComponent");
                }
                break;
            case AllianceEventType.HelpSingle:
                AllianceSingleHelpRequestEventArgs helpSingleEvent = eventArgs as AllianceSingleHelpRequestEventArgs;
                HandleHelpSingle (helpSingleEvent);
                break;
            case AllianceEventType.HelpAll:
                foreach (GameObject assistObject in spawnedAssistObjects)
                {
                    if (assistObject != null)
                    {
                        assistObject.GetComponent<ComponentAllianceAssistPanel>().UpdateAssistProgress();
                        // Refreshes the HUD help notification once for each live row.
                        UIController.GetUIController().mainHudPanel.GetCurrentHUD().allianceHelpPanel.UpdateNotification();
                    }
                }
                break;
            case AllianceEventType.Leave:
                // Leaving or being kicked from the alliance closes the current activity, because
                // the panel has no alliance to show.
                ActivityManager.Close(true);
                break;
            case AllianceEventType.Kicked:
                ActivityManager.Close(true);
                break;
            case AllianceEventType.MemberKicked:
                //For the local player to remove the requests from the kicked member
                foreach (GameObject assistObject in spawnedAssistObjects)
                {
                    if (assistObject != null)
                    {
                        assistObject.GetComponent<ComponentAllianceAssistPanel>().UpdateAssistProgress();
                    }
                }
                break;
        }

        UpdateAssistsDisplays ();
    }

    private void UpdateAssistsDisplays ()
    {
        //Update display for Alliance Members to Assist
        Player player = Player.GetCurrentPlayer ();
        if (player == null || !player.HasAlliance ())
        {
            return;
        }

        Alliance alliance = player.NetworkAlliance;
        if (alliance == null)
        {
            LogUtils.LogWarning ("Alliance is null");
            return;
        }
        UpdateAllianceMembersToAssist ();

        UpdateAssistAllButton ();
    }

    /// <summary>
    /// Counts the schema documents that have a "help_request_id" constraint set, and uses that
    /// number as the per-member request limit in CreateAllianceAssistRequests. If the manager or
    /// schema is missing it returns 0, which makes that cap 0.
    /// </summary>
    public int GetHelpRequestLimit ()
    {
        MoldManager moldManager = MoldManager.Get ();
        if (moldManager == null)
        {
            return 0;
        }
        JsonSchema schema = moldManager.GetSchema ();
        if (schema == null)
        {
            return 0;
        }
        JsonDocument[] schemaDocument = schema.Documents;
        int helpCount = 0;
        foreach (JsonDocument document in schemaDocument)
        {
            var constraint = document.GetConstraintSet ("help_request_id");
            if (constraint != null)
            {
                helpCount++;
            }
        }
        return helpCount;
    }
    
    /// <summary>
    /// The toast is instantiated on the first single-help event and reused after that; each event
    /// sets it up with the number of helps and then shows it again.
    /// </summary>
    private void HandleHelpSingle (AllianceSingleHelpRequestEventArgs helpSingleEvent)
    {
        if (helpedToast == null)
        {
            helpedToast = Instantiate (helpedToastPrefab);
        }

        HelpSentToastPanel helpToastComponent = helpedToast.GetComponent <HelpSentToastPanel> ();
        helpToastComponent.Init (helpSingleEvent.NumHelps);

        ToastAreaPanel.BeginDisplay (helpToastComponent);
        
    }
    
    public override bool BlockInput ()
    {
        return true;
    }

    /// <summary>
    /// Returns the row whose request Id matches, skipping destroyed rows and rows without the
    /// component; null if there is no match.
    /// </summary>
    ComponentAllianceAssistPanel GetAllianceAssistPanel (long helpRequestId)
    {
        foreach (GameObject helpObject in spawnedAssistObjects)
        {
            if (helpObject == null)
            {
                continue;
            }
            ComponentAllianceAssistPanel allianceAssistPanel = helpObject.GetComponent<ComponentAllianceAssistPanel>();
            if (allianceAssistPanel == null)
            {
                continue;
            }
            AllianceHelpRequest assistRequest = allianceAssistPanel.Assist;
            if (assistRequest.Id == helpRequestId)
            {
                return allianceAssistPanel;
            }
        }
        return null;
    }

}
