/*
 * Lists the current player's own alliance help requests that still have open helper slots, one
 * spawned prefab row per request, and keeps those rows in step with alliance events. OnEnable
 * subscribes to alliance events and builds the rows, and OnDisable unsubscribes and destroys them,
 * so the row list only lives while the panel is shown. Rows are found again through
 * spawnedAssistObjects, either all at once to refresh progress or by request id when a request is
 * removed.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Data;
using UnityEngine;

public class AllianceMyAssistsRequestPanel : WindowPanel
{
    public GameObject assistAllianceScrollView;

    public GameObject assistPrefab;


    private Alliance alliance;

    /// <summary>
    /// Every row this panel instantiates, kept so it can be refreshed, searched by request id and
    /// destroyed on rebuild or disable.
    /// </summary>
    private readonly List<GameObject> spawnedAssistObjects = new List<GameObject>();

    /// <summary>
    /// Reused as the result of CheckHelpList, which clears and refills this same instance instead
    /// of allocating a new list.
    /// </summary>
    private List<AllianceHelpRequest> newHelpRequest = new List<AllianceHelpRequest>();
    
    public void OnEnable()
    {
        PlayerEvents.HandlePlayerEvents(events => {
                events.AllianceEvent += OnAllianceEvent;
            }
        );

        // Built after the subscription so an event arriving during or after the build is not
        // missed for the new rows.
        CreateAllianceAssistRequests();
    }


    public void OnDisable()
    {
        PlayerEvents.HandlePlayerEvents(events => {
                events.AllianceEvent -= OnAllianceEvent;
            }
        );

        UnityUtils.ClearGameObjectList(spawnedAssistObjects);
    }

    void CreateAllianceAssistRequests()
    {
        Player player = Player.GetCurrentPlayer();

        if (player == null || !player.HasAlliance())
        {
            return;
        }
        
        //assists
        newHelpRequest = CheckHelpList();

        // Old rows are destroyed before re-adding so a rebuild never shows a request twice.
        UnityUtils.ClearGameObjectList(spawnedAssistObjects);

        AllianceHelpRequest assist = null;
        for (int i = 0; i < newHelpRequest.Count; i++)
        {
            assist = newHelpRequest[i];
            AddAssist(assist);
        }
    }

    /// <summary>
    /// Filters the alliance's help requests to those made by the current player and not yet full;
    /// returns null when there is no player or alliance, which CreateAllianceAssistRequests avoids
    /// by checking the same condition first.
    /// </summary>
    List<AllianceHelpRequest> CheckHelpList()
    {
        Player player = Player.GetCurrentPlayer();

        if (player == null || !player.HasAlliance())
        {
            return null;
        }
		
		alliance = player.NetworkAlliance;

        List<AllianceHelpRequest> helpList = alliance.helpRequests;
		
		// Find help requests made by this player that are still open
		newHelpRequest.Clear();
        for (int i = 0; i < helpList.Count; i++)
        {
            // A request counts as full only when the helper count equals Limit exactly; e.g. 3
            // helpers of a limit of 3 is skipped, 2 of 3 is kept.
            if (helpList[i].helpers.Count == helpList[i].Limit)
            {
                continue;
            }
            if (helpList[i].Player != player.UniqueId)
            {
                continue;
            }
            newHelpRequest.Add(helpList[i]);
        }
        
        return newHelpRequest;
    }

    void AddAssist(AllianceHelpRequest assist)
    {
        GameObject assistObject = UnityUtils.Instantiate(assistPrefab, assistAllianceScrollView);
        spawnedAssistObjects.Add(assistObject);

        ComponentMyAssistsRequestPanel info = assistObject.GetComponent<ComponentMyAssistsRequestPanel>();
        info.SetAssist(assist);
    }

    /// <summary>
    /// Refreshes or removes rows in place rather than rebuilding the whole list, except that
    /// leaving or being kicked from the alliance closes the panel.
    /// </summary>
    void OnAllianceEvent(object sender, EventArgs e)
    {
        AllianceEventArgs args = e as AllianceEventArgs;
        switch (args.EventType)
        {
            case AllianceEventType.HelpResponseReceived:
                // Any helper response may belong to any of the player's requests, so every live
                // row updates both its progress and its helper list.
                foreach (GameObject assistObject in spawnedAssistObjects)
                {
                    if (assistObject != null)
                    {
                        ComponentMyAssistsRequestPanel comp = assistObject.GetComponent<ComponentMyAssistsRequestPanel>();
                        comp.UpdateAssistProgress();
                        comp.PopulateHelpersList();
                    }
                }
                break;

            case AllianceEventType.HelpRemove:
                // For HelpRemove the event carries the removed request's id in Number, used to
                // find the one matching row.
                AllianceNumberEventArgs numberEventArgs = args as AllianceNumberEventArgs;
                ComponentMyAssistsRequestPanel comp1 = GetAllianceAssistPanel(numberEventArgs.Number);
                if (comp1 != null)
                {
                    // The row clears itself through its own coroutine; it stays in
                    // spawnedAssistObjects, which is why the loops here skip null entries.
                    comp1.GetComponent<ComponentMyAssistsRequestPanel>().StartCoroutine("ClearComponent");
                }

                break;

            case AllianceEventType.Leave:
            case AllianceEventType.Kicked:
                ActivityManager.Close (true);
                break;

            case AllianceEventType.MemberKicked:
                // A kicked member may have been a helper, so each row recomputes its progress; its
                // helper list is not repopulated here.
                foreach (GameObject assistObject in spawnedAssistObjects)
                {
                    if (assistObject != null)
                    {
                        ComponentMyAssistsRequestPanel comp = assistObject.GetComponent<ComponentMyAssistsRequestPanel>();
                        comp.UpdateAssistProgress();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Linear search over the spawned rows for the one whose request Id matches; returns null when
    /// none matches or rows have been destroyed.
    /// </summary>
    ComponentMyAssistsRequestPanel GetAllianceAssistPanel(long helpRequestId)
    {
        foreach (GameObject assistObject in spawnedAssistObjects)
        {
            if (assistObject == null)
            {
                continue;
            }

            ComponentMyAssistsRequestPanel assistPanel = assistObject.GetComponent<ComponentMyAssistsRequestPanel>();
            if (assistPanel == null)
            {
                continue;
            }

            AllianceHelpRequest assist = assistPanel.Assist;
            if (assist.Id == helpRequestId)
            {
                return assistPanel;
            }
        }

        return null;
    }
    
    public override bool BlockInput()
    {
        return true;
    }
}
