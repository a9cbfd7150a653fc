/*
 * Lists challenges that have not started yet, one prefab instance per challenge under
 * challengesScrollView, ordered by soonest start time. When there are none, it shows a "no future
 * challenge" panel instead. PopulatePanel rebuilds from the current player's
 * NetworkChallenges.futureChallenges, OnChallengeAdded inserts single new rows at the top, and
 * OnChallengeStart rebuilds everything. Opening a row hides the others and closing it shows them
 * all again, through each row's events. OrderChallenges sorts the player's future list in place,
 * because futureChallengeList refers to that same list object.
 */
using System.Collections.Generic;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class PanelFutureChallenge : AbstractChallengePanel
{
    public GameObject challengesScrollView;
    public GameObject challengePrefab;

    List<Challenge> futureChallengeList;
    private List<GameObject> spawnedChallengeObjects = new List<GameObject>();

    public GameObject noFutureChallengesPanel;
    public Text noCurrentChallengeTimerText;

    public override void OnEnable()
    {
        // Old rows are removed before base.OnEnable runs, so the panel always starts each enable
        // from an empty list.
        UnityUtils.ClearGameObjectList(spawnedChallengeObjects);
        base.OnEnable();
    }

    /// <summary>
    /// Matches rows by the UniqueId of the challenge each row component holds, and returns null
    /// when no row matches.
    /// </summary>
    ComponentPanelFutureChallenge GetChallengePanel(long challengeUid)
    {
        for (int i = 0; i < spawnedChallengeObjects.Count; i++)
        {
            GameObject spawnedObject = spawnedChallengeObjects[i];
            ComponentPanelFutureChallenge comp = spawnedObject.GetComponent<ComponentPanelFutureChallenge>();

            if (comp.Challenge != null && comp.Challenge.UniqueId == challengeUid)
            {
                return comp;
            }
        }

        return null;
    }

    /// <summary>
    /// This override does no work when challenges are reloaded.
    /// </summary>
    protected override void OnChallengesReloaded()
    {
    }

    protected override void OnChallengeAdded(long challengeUid)
    {
        base.OnChallengeAdded(challengeUid);

        Challenge challenge = GetChallenge(challengeUid);

        // we only want to add challenges that are not yet active(ie only futureList)
        if (!challenge.IsActive() && !challenge.IsFinished())
        {
            // Don't add a challenge if we already know about it.
            ComponentPanelFutureChallenge challengePanel = GetChallengePanel(challengeUid);
            if (challengePanel == null)
            {
                challengePanel = AddChallenge(challenge);
                // A newly announced challenge is placed at the top of the list rather than at its
                // start-time position.
                challengePanel.transform.SetAsFirstSibling();
            }
        }
    }

    protected override void OnChallengeStart(long challengeUid)
    {
        base.OnChallengeStart(challengeUid);
        // A challenge that starts has left the future list, so the whole panel is rebuilt from
        // current data.
        PopulatePanel();
    }

    /// <summary>
    /// True when a tracked row has been destroyed, or when any future challenge has no row; uids is
    /// the inherited scratch set, cleared first.
    /// </summary>
    public override bool PanelRequiresUpdating()
    {
        Player currentPlayer = Player.GetCurrentPlayer();

        if (currentPlayer == null)
        {
            return false;
        }

        PlayerChallenges networkChallenges = currentPlayer.NetworkChallenges;
        if (networkChallenges == null)
        {
            return false;
        }

        uids.Clear();

        for (int i = 0; i < spawnedChallengeObjects.Count; i++)
        {
            if (spawnedChallengeObjects[i] != null)
            {
                ComponentPanelFutureChallenge comp = spawnedChallengeObjects[i].GetComponent<ComponentPanelFutureChallenge>();
                uids.Add(comp.Challenge.UniqueId);
            }
            else {
                return true;
            }
        }

        for (int i = 0; i < networkChallenges.futureChallenges.Count; i++)
        {
            if (!(uids.Contains(networkChallenges.futureChallenges[i].UniqueId)))
            {
                return true;
            }
        }

        return false;
    }

    public override void PopulatePanel()
    {
        Player currentPlayer = Player.GetCurrentPlayer();

        if (currentPlayer == null)
        {
            return;
        }

        PlayerChallenges networkChallenges = currentPlayer.NetworkChallenges;
        if (networkChallenges == null)
        {
            return;
        }

        // Like the current-challenge panel, this keeps a reference to the player's own future
        // list, which OrderChallenges then reorders.
        futureChallengeList = networkChallenges.futureChallenges;
        if (networkChallenges.futureChallenges.Count == 0)
        {
            // Leftover rows are removed before the empty-state panel is shown.
            if (spawnedChallengeObjects.Count != 0)
            {
                UnityUtils.ClearGameObjectList(spawnedChallengeObjects);
            }
            
            PopulateNoFutureChallengesPanel();
            return;
        }

        noFutureChallengesPanel.SetActive(false);
        // Rows are created in ascending start-time order, so the next challenge to begin appears
        // first.
        CreateChallengePanel(OrderChallenges());
    }

    void CreateChallengePanel(List<Challenge> futureChallenges)
    {
        UnityUtils.ClearGameObjectList(spawnedChallengeObjects);

        for (int i = 0; i < futureChallenges.Count; i++)
        {
            AddChallenge(futureChallenges[i]);
        }
    }

    ComponentPanelFutureChallenge AddChallenge(Challenge challenge)
    {
        GameObject challengeObj = UnityUtils.Instantiate(challengePrefab, challengesScrollView);
        spawnedChallengeObjects.Add(challengeObj);

        ComponentPanelFutureChallenge challengePanel = challengeObj.GetComponent<ComponentPanelFutureChallenge>();
        challengePanel.SetEvent(challenge);
        // Row open and close events drive HideOtherChallenges and ShowAllChallenges.
        challengePanel.ChallengeComponentOpened += HideOtherChallenges;
        challengePanel.ChallengeComponentClosed += ShowAllChallenges;
        
        return challengePanel;
    }

    /// <summary>
    /// Only rows whose panel is not selected are hidden, leaving the opened row visible.
    /// </summary>
    public void HideOtherChallenges() {
        for (int i = 0; i < spawnedChallengeObjects.Count; i++) {
            ComponentPanelFutureChallenge challengePanel = spawnedChallengeObjects[i].GetComponent<ComponentPanelFutureChallenge>();
            
            if (challengePanel != null && challengePanel.isSelected == false) {
                spawnedChallengeObjects[i].SetActive(false);
            }
        }
    }

    public void ShowAllChallenges() {
        for (int i = 0; i < spawnedChallengeObjects.Count; i++) {
            if (spawnedChallengeObjects[i].activeSelf == false) {
                spawnedChallengeObjects[i].SetActive(true);
            }
        }
    }

    void PopulateNoFutureChallengesPanel()
    {
        Player currentPlayer = Player.GetCurrentPlayer();
        
        if (currentPlayer == null)
        {
            return;
        }

        // Only the player is checked here; the message itself is a fixed localized entry with no
        // countdown.
        noFutureChallengesPanel.SetActive(true);

        string time = LanguageContext.GetScriptLanguageEntry("no_future_challenge_available");
        noCurrentChallengeTimerText.text = time;
    }

    /// <summary>
    /// Insertion sort by time left until StartTime. For remaining times 50, 20 and 80, the order
    /// becomes 20, 50, 80. Equal times keep their order because the comparison is strict.
    /// </summary>
    List<Challenge> OrderChallenges()
    {
        long time;
        Challenge temp;
        int j;

        for (int i = 0; i < futureChallengeList.Count; i++)
        {
            time = futureChallengeList[i].StartTime - TimerManager.GetServerTimeSeconds();
            temp = futureChallengeList[i];
            for (j = i - 1; j >= 0 && (futureChallengeList[j].StartTime - TimerManager.GetServerTimeSeconds() > time); j--)
            {
                futureChallengeList[j + 1] = futureChallengeList[j];
            }

            futureChallengeList[j + 1] = temp;
        }

        return futureChallengeList;
    }

    /// <summary>
    /// Loads the player's activeChallenges into futureChallengeList, sorts it by start time, and
    /// returns the zero-based index of challengeUID, or -1 when nothing matches.
    /// </summary>
    int FindChallengeIndex(long challengeUID)
    {
        Player currentPlayer = Player.GetCurrentPlayer();
        
        if (currentPlayer == null) {
            return -1;
        }

        PlayerChallenges networkChallenges = currentPlayer.NetworkChallenges;
        if (networkChallenges == null) {
            return -1;
        }

        futureChallengeList = networkChallenges.activeChallenges;
        futureChallengeList = OrderChallenges();
        for (int i = 0; i < futureChallengeList.Count; i++)
        {
            if (futureChallengeList[i].UniqueId == challengeUID)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Returns false here, whereas the current-challenge panel returns true.
    /// </summary>
    public override bool BlockInput()
    {
        return false;
    }
}
