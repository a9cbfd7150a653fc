/*
 * Shows the alliances listed in a non-aggression pact list as scroll rows, with an empty-state
 * label and an info popup. Init rebuilds the rows each call, and every row receives the same edit
 * permission flag, worked out once from the current player's alliance and rank.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class AllianceNapPanel : WindowPanel
{
    public GameObject scrollElementPrefab;
    public Transform scrollView;
    public Button infoButton;
    public Text noPactsLabel;
    public WindowPanel napInfoPanel;
    
    private List<GameObject> scrollingElements = new List<GameObject>();

    void Start()
    {
        infoButton.onClick.AddListener(OnInfoClick);
    }
    
    public void Init(long panelAllianceUid, List<NapAlliance> napAlliances)
    {
        // Clears rows from any earlier Init so repeated calls do not stack duplicates.
        UnityUtils.ClearGameObjectList(scrollingElements);
        
        noPactsLabel.gameObject.SetActive(napAlliances.Count <= 0);
        
        // Computed once outside the loop because the answer depends only on the player and panel
        // alliance, not on each pact.
        bool permissionsCheck = PermissionsCheck(panelAllianceUid);

        foreach (NapAlliance allianceNap in napAlliances)
        {
            GameObject elementObject = UnityUtils.InstantiateFromPrefab(scrollElementPrefab, scrollView);
            ScrollElementAllianceNap element = elementObject.GetComponent<ScrollElementAllianceNap>();
            element.Init(permissionsCheck, allianceNap);
            scrollingElements.Add(elementObject);
        }
    }

    /// <summary>
    /// Grants editing only when the player is in an alliance, that alliance is the one this panel
    /// shows, and the player's rank holds the "edit" permission; viewing another alliance's pacts
    /// always yields false.
    /// </summary>
    bool PermissionsCheck(long panelAllianceUid)
    {
        Player player = Player.GetCurrentPlayer();
        
        if (!player.HasAlliance())
        {
            return false;
        }
		
        if (player.allianceUID.GetUniqueId() != panelAllianceUid)
        {
            return false;
        }
        
		if (!player.AllianceRank.HasPermission("edit"))
        {
            return false;
        }

        return true;
    }

    private void OnInfoClick()
    {
        ActivityManager.Show(napInfoPanel, PanelType.Popup, false);
    }

    public void OnCloseButtonClick()
    {
        ActivityManager.Close(true);
    }

    public void OnBackButtonClick()
    {
        ActivityManager.Back();
    }

    public override bool BlockInput()
    {
        return true;
    }
}
