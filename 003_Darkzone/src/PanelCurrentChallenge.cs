/*
 * Lists the challenges running now, one prefab instance per challenge under challengesScrollView,
 * ordered by soonest end time. When none are running, it shows a panel with a once-per-second
 * countdown to the next future challenge instead. PopulatePanel rebuilds the whole list from the
 * current player's NetworkChallenges. The OnChallenge overrides add single rows or repopulate as
 * challenge events arrive. Opening one row hides the others through that row's events, and closing
 * it shows them all again. OrderChallenges sorts the player's own active list in place, which is
 * the same order a full rebuild adds rows in.
 */
using System.Collections.Generic;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class PanelCurrentChallenge : AbstractChallengePanel {
    public GameObject challengesScrollView;
    public GameObject challengePrefab;

    /// <summary>
    /// Refers to the player's activeChallenges list object itself, so the sort in OrderChallenges
    /// reorders that shared list.
    /// </summary>
    List<Challenge> currentChallengeList;
    private List<GameObject> spawnedChallengeObjects = new List<GameObject>();

    public GameObject noCurrentChallengesPanel;
    public Text noCurrentChallengeTimerText;
    /// <summary>
    /// Set to the first entry of futureChallenges whenever the countdown text is refreshed.
    /// </summary>
    Challenge futureChallenge;

    /// <summary>
    /// The countdown repeat is started by method name and can be stopped by CancelInvoke in
    /// PopulatePanel.
    /// </summary>
    public override void OnEnable() {
        base.OnEnable();

        if (!noCurrentChallengesPanel.activeInHierarchy) {
            InvokeRepeating("UpdateNoActiveChallenges", 0f, 1f);
        }
    }

    /// <summary>
    /// Finds the row showing challengeUid by comparing UniqueId. The search returns null as soon as
    /// it meets a destroyed entry, and callers treat null as "not shown".
    /// </summary>
    ComponentPanelCurrentChallenge GetChallengePanel(long challengeUid) {
        for (int i = 0; i < spawnedChallengeObjects.Count; i++) {
            GameObject spawnedObject = spawnedChallengeObjects[i];

            if (spawnedObject == null) {
                return null;
            }

            ComponentPanelCurrentChallenge comp = spawnedObject.GetComponent<ComponentPanelCurrentChallenge>();

            if (comp.Challenge != null && comp.Challenge.UniqueId == challengeUid) {
                return comp;
            }
        }

        return null;
    }

    protected override void OnChallengeAdded(long challengeUid) {
        base.OnChallengeAdded(challengeUid);

        // Only active challenges get a row here; future or finished ones are left to other panels.
        Challenge challenge = GetChallenge(challengeUid);

        // we only want to add challenges that are active(ie only activeList)
        if (challenge.IsActive()) {
            // Don't add a challenge if we already know about it.
            ComponentPanelCurrentChallenge compCurrentChallenge = GetChallengePanel(challengeUid);
            if (compCurrentChallenge == null) {
                compCurrentChallenge = AddChallenge(challenge);
                // The index is taken from the freshly sorted active list, so the new row lands in
                // end-time order among the others.
                compCurrentChallenge.transform.SetSiblingIndex(FindChallengeIndex(challengeUid));
            }
        }
    }

    protected override void OnChallengeEnd(long challengeUid) {
        base.OnChallengeEnd(challengeUid);

        // An ending challenge triggers a full rebuild, which also switches to the empty-state
        // panel if no challenges remain active.
        PopulatePanel();
    }

    protected override void OnChallengeStart(long challengeUid) {
        base.OnChallengeEnd(challengeUid);
        
        Challenge challenge = GetChallenge(challengeUid);

        // Don't add a challenge if we already know about it.
        ComponentPanelCurrentChallenge compCurrentChallenge = GetChallengePanel(challengeUid);
        // Unlike OnChallengeAdded, there is no IsActive check here, so any challenge that is not
        // yet shown gets a row.
        if (compCurrentChallenge == null) {
            compCurrentChallenge = AddChallenge(challenge);
            compCurrentChallenge.transform.SetSiblingIndex(FindChallengeIndex(challengeUid));
        }
    }

    /// <summary>
    /// Returns true when a tracked row has been destroyed, or when any active challenge has no row.
    /// Rows whose challenge has left the active list do not trigger this; OnChallengeEnd rebuilds
    /// for that case.
    /// </summary>
    public override bool PanelRequiresUpdating() {
        Player currentPlayer = Player.GetCurrentPlayer();

        if (currentPlayer == null) {
            return false;
        }

        PlayerChallenges networkChallenges = currentPlayer.NetworkChallenges;
        if (networkChallenges == null) {
            return false;
        }

        // uids is inherited and reused as scratch space, so it is cleared before being refilled
        // with the UniqueIds of shown rows.
        uids.Clear();

        for (int i = 0; i < spawnedChallengeObjects.Count; i++) {
            if (spawnedChallengeObjects[i] != null) {
                ComponentPanelCurrentChallenge comp = spawnedChallengeObjects[i].GetComponent<ComponentPanelCurrentChallenge>();
                uids.Add(comp.Challenge.UniqueId);
            }
            else {
                return true;
            }
        }

        for (int i = 0; i < networkChallenges.activeChallenges.Count; i++) {
            if (!(uids.Contains(networkChallenges.activeChallenges[i].UniqueId))) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Does nothing without a player or challenge data. Otherwise it either shows the empty state
    /// or rebuilds every row in end-time order.
    /// </summary>
    public override void PopulatePanel() {
        Player currentPlayer = Player.GetCurrentPlayer();

        if (currentPlayer == null) {
            return;
        }

        PlayerChallenges networkChallenges = currentPlayer.NetworkChallenges;
        if (networkChallenges == null) {
            return;
        }

        currentChallengeList = networkChallenges.activeChallenges;
        // With no active challenges, any leftover rows are removed before the empty-state panel is
        // shown.
        if (currentChallengeList.Count ==  0) {
            if (spawnedChallengeObjects.Count !=  0) {
                UnityUtils.ClearGameObjectList(spawnedChallengeObjects);
            }
            
            PopulateNoActiveChallengesPanel();
            return;
        }

        // CancelInvoke with no arguments stops every pending Invoke on this component, including
        // the countdown repeat.
        CancelInvoke();
        noCurrentChallengesPanel.SetActive(false);
        CreateChallengePanel(OrderChallenges());
    }

	void CreateChallengePanel(List<Challenge> activeChallenges)
	{
		// Clears all existing rows first, so a rebuild never leaves duplicates.
		UnityUtils.ClearGameObjectList(spawnedChallengeObjects);

		for (int i = 0; i < activeChallenges.Count; i++)
		{
			AddChallenge(activeChallenges[i]);
		}
	}

	ComponentPanelCurrentChallenge AddChallenge(Challenge challenge)
	{
		GameObject challengeObj = UnityUtils.Instantiate(challengePrefab, challengesScrollView);
		spawnedChallengeObjects.Add(challengeObj);

		ComponentPanelCurrentChallenge challengePanel = challengeObj.GetComponent<ComponentPanelCurrentChallenge>();
		challengePanel.SetChallenge(challenge);
        // Each row reports opening and closing back to this panel so that only the selected row
        // stays visible.
        challengePanel.ChallengeComponentOpened += HideOtherChallenges;
        challengePanel.ChallengeComponentClosed += ShowAllChallenges;

		return challengePanel;
	}

    public void HideOtherChallenges() {
        for (int i = 0; i < spawnedChallengeObjects.Count; i++) {
            GameObject spawnedObject = spawnedChallengeObjects[i];
            ComponentPanelCurrentChallenge challengePanel = spawnedObject.GetComponent<ComponentPanelCurrentChallenge>();
            
            // Hides every row whose panel is not selected; rows without the component are left
            // alone.
            if (challengePanel != null && challengePanel.isSelected == false) {
                spawnedObject.SetActive(false);
            }
        }
    }

    public void ShowAllChallenges() {
        for (int i = 0; i < spawnedChallengeObjects.Count; i++) {
            if (spawnedChallengeObjects[i].activeSelf ==  false) {
                spawnedChallengeObjects[i].SetActive(true);
            }
        }
    }

    void PopulateNoActiveChallengesPanel() {
        Player currentPlayer = Player.GetCurrentPlayer();
        
        if (currentPlayer == null) {
            return;
        }

        PlayerChallenges networkChallenges = currentPlayer.NetworkChallenges;
        if (networkChallenges == null) {
            return;
        }

        noCurrentChallengesPanel.SetActive(true);

        // Only the first future entry is shown. Its start time is compared with server time, so a
        // start time that is not later than now shows the "now" text.
        if (networkChallenges.futureChallenges.Count > 0) {
            futureChallenge = networkChallenges.futureChallenges[0];

            string time = LanguageContext.GetScriptLanguageEntry(TextUtils.nowText);

            if (futureChallenge.StartTime > TimerManager.GetServerTimeSeconds()) {
                time = ChallengePanel.GetChallengeStartTime(futureChallenge);
            }

            noCurrentChallengeTimerText.text = LanguageContext.GetScriptLanguageEntry("challenge_starting_in") + time;

            // Starts the once-per-second refresh only when there is a future challenge to count
            // down to.
            InvokeRepeating("UpdateNoActiveChallenges", 0f, 1f);
        } else {
            string time = LanguageContext.GetScriptLanguageEntry("no_future_challenge_available");
            noCurrentChallengeTimerText.text = time;
        }
    }

    /// <summary>
    /// Called by InvokeRepeating every second. It repeats the text logic of
    /// PopulateNoActiveChallengesPanel without changing panel visibility.
    /// </summary>
    public void UpdateNoActiveChallenges() {
        Player currentPlayer = Player.GetCurrentPlayer();

        if (currentPlayer == null) {
            return;
        }

        PlayerChallenges networkChallenges = currentPlayer.NetworkChallenges;
        if (networkChallenges == null) {
            return;
        }

        if (networkChallenges.futureChallenges.Count > 0) {
            futureChallenge = networkChallenges.futureChallenges[0];

            string time = LanguageContext.GetScriptLanguageEntry(TextUtils.nowText);
            if (futureChallenge.StartTime > TimerManager.GetServerTimeSeconds()) {
                time = ChallengePanel.GetChallengeStartTime(futureChallenge);
            }

            noCurrentChallengeTimerText.text = LanguageContext.GetScriptLanguageEntry("challenge_starting_in") + time;
        } else {
            string time = LanguageContext.GetScriptLanguageEntry("no_future_challenge_available");
            noCurrentChallengeTimerText.text = time;
        }
    }

    /// <summary>
    /// Insertion sort by time left until EndTime, in ascending order. For remaining times 300, 100
    /// and 200, the result is 100, 200, 300. The strict &gt; keeps equal entries in their existing
    /// order.
    /// </summary>
    List<Challenge> OrderChallenges() {
        long time;
        Challenge temp;
        int j;

        for (int i = 0; i < currentChallengeList.Count; i++) {
            time = currentChallengeList[i].EndTime - TimerManager.GetServerTimeSeconds();
            temp = currentChallengeList[i];
            for (j = i - 1; j >= 0 && (currentChallengeList[j].EndTime - TimerManager.GetServerTimeSeconds() > time); j--) {
                currentChallengeList[j + 1] = currentChallengeList[j];
            }

            currentChallengeList[j + 1] = temp;
        }

        return currentChallengeList;
    }

    /// <summary>
    /// Re-reads and re-sorts the active list, then returns the zero-based position of challengeUID,
    /// or -1 when the player, the data or the challenge is missing.
    /// </summary>
    int FindChallengeIndex(long challengeUID) {
        Player currentPlayer = Player.GetCurrentPlayer();
        
        if (currentPlayer == null) {
            return -1;
        }

        PlayerChallenges networkChallenges = currentPlayer.NetworkChallenges;
        if (networkChallenges == null) {
            return -1;
        }

        currentChallengeList = networkChallenges.activeChallenges;
        currentChallengeList = OrderChallenges();
        for (int i = 0; i < currentChallengeList.Count; i++) {
            if (currentChallengeList[i].UniqueId == challengeUID) {
                return i;
            }
        }

        return -1;
    }

    public override bool BlockInput() {
        return true;
    }
}
