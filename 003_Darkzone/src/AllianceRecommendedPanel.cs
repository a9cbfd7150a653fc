/*
 * Alliance browser for players, listing server-recommended alliances on Init and replacing them
 * with search results when a valid search is submitted. Both fetches run as tasks: the recommended
 * fetch reports through RecommendRetrieveEvent, while the search reports through the
 * IAllianceSearchCallback methods on this panel. SetLoading toggles the spinner and locks the
 * buttons while a task is in flight, and PopulatePanel rebuilds the rows in sorted order with each
 * row's view button opening the join panel for that alliance. OnAllianceButtonClick also acts as
 * the HUD alliance button's handler, either placing a city, closing any open alliance window or
 * opening the right one.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class AllianceRecommendedPanel : WindowPanel, IAllianceSearchCallback
{
    public Button createButton;
    public Button closeButton;
    public Button searchButton;
    public Button resetInputButton;
    public InputField searchField;
    
    public UnityEngine.Transform scrollView;
    public GameObject scrollingComponent;
    public GameObject loadingSwirl;
    
    public AllianceCreatePanel allianceCreatePanelScript;
    public AllianceInformationPanel allianceInformationPanelScript;
    public AllianceStorePanel allianceStorePanelScript;
    public AllianceCachesPanel allianceCachesPanelScript;
    public AllianceJoinPanel allianceJoinPanelScript;

    /// <summary>
    /// Rows currently shown; ClearAllianceList destroys them all before any repopulate.
    /// </summary>
    readonly List<GameObject> scrollElements = new List<GameObject>();

    public void Awake()
    {
        closeButton.onClick.AddListener(OnCloseButtonClick);
        createButton.onClick.AddListener(OnCreateAllianceClick);
        
        searchField.onValueChanged.AddListener (OnSearchTextUpdate);
        // Pressing submit in the field runs the same search as the search button.
        searchField.AddEndEditSubmit (DoAllianceSearch);
    }

    public void Init()
    {
        ClearAllianceList();

        // The search button starts disabled and is only enabled by OnSearchTextUpdate once the
        // text validates.
        ButtonUtils.ChangeButtonType(ButtonType.Disabled, searchButton);
        
        RetrieveRecommendedAlliances();
    }

    void RetrieveRecommendedAlliances()
    {
        AllianceRetrieveRecommendedTask task = new AllianceRetrieveRecommendedTask();
        // The result listener is attached and loading shown only when Execute accepts the task, so
        // a rejected task leaves the panel idle.
        if (task.Execute())
        {
            task.RecommendRetrieveEvent += OnRecommendEvent;
            SetLoading(true);
        }
    }

    void SetLoading(bool isLoading)
    {
        loadingSwirl.SetActive(isLoading);
        createButton.interactable = !isLoading;
        searchButton.interactable = !isLoading;
        resetInputButton.interactable = !isLoading;
    }

    void OnRecommendEvent(object sender, EventArgs e)
    {
        SetLoading(false);
        // The task passes the alliance list as the sender; anything else leaves the list cleared
        // and only stops the loading state.
        List<Alliance> alliances = sender as List<Alliance>;
        if (alliances != null)
        {
            PopulatePanel(alliances);
        }
    }

    public void PopulatePanel(List<Alliance> alliances)
    {
        ClearAllianceList();
        
        // List.Sort reorders the caller's list in place.
        alliances.Sort(AllianceSortPredicate);

        for (int i = 0; i < alliances.Count; i++)
        {
            Alliance currentAlliance = alliances[i];

            GameObject scrollObject = UnityUtils.InstantiateFromPrefab(scrollingComponent, scrollView);
            ScrollElementAlliance scrollElement = scrollObject.GetComponent<ScrollElementAlliance>();
            scrollElements.Add(scrollObject);

            scrollElement.SetAlliance(currentAlliance);

            // Copied into a per-iteration local so each row's click listener opens its own
            // alliance rather than the last one.
            long allianceUid = currentAlliance.GetUniqueIdObject().GetUniqueId();
            scrollElement.allianceView.onClick.AddListener(() => OnViewButtonClick(allianceUid));
        }
    }
    
    /// <summary>
    /// Orders alliances with room before full ones, then by power descending, then by member count
    /// descending; e.g. a full alliance of power 900 sorts after a non-full one of power 100, and
    /// two non-full alliances of equal power put 40 members before 25.
    /// </summary>
    private int AllianceSortPredicate(Alliance a, Alliance b)
    {
        // Full means the member count equals the maximum exactly.
        bool aFull = a.NetworkMemberCount == a.NetworkMaxMemberCount;
        bool bFull = b.NetworkMemberCount == b.NetworkMaxMemberCount;
        if (aFull != bFull)
        {
            return aFull ? 1 : -1;
        }
        
        if (a.NetworkPower == b.NetworkPower)
        {
            return b.NetworkMemberCount.CompareTo(a.NetworkMemberCount);
        }

        return b.NetworkPower.CompareTo(a.NetworkPower);
    }

    void OnCreateAllianceClick()
    {
        // The current window is closed before the create panel is shown.
        ActivityManager.Close(false);
        ActivityManager.Show(allianceCreatePanelScript, false);
    }

    void OnViewButtonClick(long allianceUid)
    {
        allianceJoinPanelScript.SetAlliance(allianceUid);
        ActivityManager.Show(allianceJoinPanelScript, false);
    }
    
    /// <summary>
    /// Live validation of the typed text only switches the search button between active and
    /// disabled; it starts no search.
    /// </summary>
    void OnSearchTextUpdate(string text)
    {
        SearchValidationResult validationResult = AllianceSearchTask.ValidateSearchText(text);
        
        if (validationResult == SearchValidationResult.Valid)
        {
            ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, searchButton);
        }
        else
        {
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, searchButton);
        }
    }
    
    public void OnSearchButtonClick()
    {
        DoAllianceSearch(searchField.text);
    }

    void DoAllianceSearch(string searchText)
    {
        //Defensive stuff
        Player player = Player.GetCurrentPlayer();
        // Searches are scoped to the player's realm, so nothing happens until the player and its
        // realm id exist.
        if(player == null || !player.realmUID.HasUniqueId()) {
            //player not initialized
            return;
        }

        SearchValidationResult validationResult = AllianceSearchTask.ValidateSearchText(searchText);
        if (validationResult == SearchValidationResult.Valid)
        {
            BaseTask task = new AllianceSearchTask (player.realmUID.GetUniqueId (), searchText, this);
            // Old rows are cleared only once the task is accepted, so a rejected search keeps the
            // current list.
            if(task.Execute ()) {
                SetLoading(true);
                ClearAllianceList();
            }
        }
    }
    
    public void SearchSuccess(List<Alliance> alliances)
    {
        // A successful search empties the field before the results are shown.
        searchField.text = string.Empty;
        
        SetLoading(false);
        PopulatePanel(alliances);
    }

    public void SearchFail()
    {
        SetLoading(false);
    }

    public void OnResetInputClick()
    {
        searchField.text = string.Empty;
    }

    void OnCloseButtonClick()
    {
        ActivityManager.Close(true);
    }

    /// <summary>
    /// Placing a city takes priority whenever the realm controller allows it; otherwise the button
    /// toggles the alliance windows.
    /// </summary>
    public void OnAllianceButtonClick()
    {
        UIController controller = UIController.GetUIController();
        
        RealmUIStateController realmUIController = controller.realmUIStateController;
        if (realmUIController.CanPlace())
        {
            realmUIController.Place(RealmUIStateController.CityPlaceSource.Alliance);
        }
        else
        {
            ButtonManager manager = UIController.GetUIController().mainHudPanel.GetCurrentHUD().allianceHUDPanel.GetComponent<ButtonManager>();

            // If this or any linked alliance window is active, the click closes it and marks the
            // HUD button as closed.
            if (isActiveAndEnabled
                || allianceInformationPanelScript.isActiveAndEnabled
                || allianceCreatePanelScript.isActiveAndEnabled
                || allianceCachesPanelScript.isActiveAndEnabled
                || allianceStorePanelScript.isActiveAndEnabled
                || allianceJoinPanelScript.isActiveAndEnabled)
            {
                ActivityManager.Close(true);
                manager.buttonType = ButtonManager.ButtonType.WindowClose;
            }
            else
            {
                Player player = Player.GetCurrentPlayer();
                // Players without an alliance get this browser, freshly loaded by Init; members go
                // straight to their own alliance's information panel.
                if (!player.allianceUID.HasUniqueId())
                {
                    Init();
                    ActivityManager.NewActivity(this, true);
                }
                else
                {
                    allianceInformationPanelScript.SetAlliance(player.allianceUID.GetUniqueId());
                    ActivityManager.NewActivity(allianceInformationPanelScript, true);
                }

                manager.buttonType = ButtonManager.ButtonType.WindowOpen;
            }
        }
    }

    public void ClearAllianceList()
    {
        for (int i = 0; i < scrollElements.Count; i++)
        {
            GameObject scrollPannel = scrollElements[i];
            Destroy(scrollPannel);
        }

        scrollElements.Clear();
    }
    
    /// <summary>
    /// Resets the spinner and buttons so a task still running when the panel hid does not leave it
    /// stuck loading on the next show.
    /// </summary>
    public void OnDisable()
    {
        SetLoading(false);
    }

    public override bool BlockInput()
    {
        return true;
    }
}
