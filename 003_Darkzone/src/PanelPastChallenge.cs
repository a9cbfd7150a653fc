/*
 * Builds one ComponentPanelPastChallenge entry for each challenge in the player's pastChallenges,
 * in list order, and wires each entry's open, close and claim events back to this panel.
 * PanelRequiresUpdating compares the entries with that list so a caller can tell when
 * PopulatePanel must run again. An ending challenge triggers the rebuild itself. With no player or
 * challenge data, the methods change nothing.
 */
using System.Collections.Generic;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the ended challenges, newest first as the server sends them, each with its claim button
/// and leaderboard. The past tab's text counts the challenges with a reward still to collect.
/// </summary>
public class PanelPastChallenge : AbstractChallengePanel {
    public GameObject challengesScrollView;
    public GameObject challengePrefab;
    public GameObject noPastChallengesPanel;
    public Text previousChallengeText;
    public Text previousChallengeInformation;

    /// <summary>
    /// Holds the entries in the order of pastChallenges. A destroyed entry stays in the list and
    /// compares equal to null.
    /// </summary>
    private List<GameObject> spawnedChallengeObjects = new List<GameObject>();

    [Translate("Event History", false)]
    private static readonly string eventHistoryText = "event_history";
    [Translate("{0} Rewards to Collect!", false)]
    private static readonly string rewardsToCollectText = "rewards_to_collect";

    /// <summary>
    /// An ended challenge moves to the past list, so the whole panel is rebuilt.
    /// </summary>
    protected override void OnChallengeEnd(long challengeUid) {
        base.OnChallengeEnd(challengeUid);
        PopulatePanel();
    }

    /// <summary>
    /// Returns true when any spawned entry has been destroyed, or when a past challenge has no
    /// entry.
    /// </summary>
    public override bool PanelRequiresUpdating() {
        Player currentPlayer = Player.GetCurrentPlayer();
        if (currentPlayer == null || currentPlayer.NetworkChallenges == null) {
            return false;
        }

        // uids is not declared here; each call clears it and refills it with the uids of the live
        // entries.
        uids.Clear();

        for (int i = 0; i < spawnedChallengeObjects.Count; i++) {
            // Unity's == null is true for a destroyed object, so a single destroyed entry asks for
            // a rebuild at once.
            if (spawnedChallengeObjects[i] == null) {
                return true;
            }
            uids.Add(spawnedChallengeObjects[i].GetComponent<ComponentPanelPastChallenge>().Challenge.UniqueId);
        }

        List<Challenge> pastChallenges = currentPlayer.NetworkChallenges.pastChallenges;
        for (int i = 0; i < pastChallenges.Count; i++) {
            // Only a challenge with no entry triggers a rebuild; an entry whose challenge has left
            // the list does not. Example: three entries and four past challenges return true,
            // while three entries and two past challenges return false.
            if (!uids.Contains(pastChallenges[i].UniqueId)) {
                return true;
            }
        }

        return false;
    }

    public override void PopulatePanel() {
        Player currentPlayer = Player.GetCurrentPlayer();
        if (currentPlayer == null || currentPlayer.NetworkChallenges == null) {
            return;
        }

        // The old entries are cleared first, so a rebuild does not add to the previous set.
        UnityUtils.ClearGameObjectList(spawnedChallengeObjects);

        List<Challenge> pastChallenges = currentPlayer.NetworkChallenges.pastChallenges;
        noPastChallengesPanel.SetActive(pastChallenges.Count == 0);

        for (int i = 0; i < pastChallenges.Count; i++) {
            GameObject challengeObj = UnityUtils.Instantiate(challengePrefab, challengesScrollView);
            spawnedChallengeObjects.Add(challengeObj);

            ComponentPanelPastChallenge challengePanel = challengeObj.GetComponent<ComponentPanelPastChallenge>();
            challengePanel.Init(pastChallenges[i]);
            challengePanel.ChallengeComponentOpened += HideOtherChallenges;
            challengePanel.ChallengeComponentClosed += ShowAllChallenges;
            challengePanel.OnRewardClaimed += PopulatePreviousChallengeText;
        }

        // Runs after the loop, also when the list is empty, so the count text is refreshed even
        // with no past challenges.
        PopulatePreviousChallengeText();
    }

    public void HideOtherChallenges() {
        for (int i = 0; i < spawnedChallengeObjects.Count; i++) {
            ComponentPanelPastChallenge challengePanel = spawnedChallengeObjects[i].GetComponent<ComponentPanelPastChallenge>();

            // The selected entry stays visible; objects without a ComponentPanelPastChallenge are
            // left as they are.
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

    public void PopulatePreviousChallengeText() {
        Player currentPlayer = Player.GetCurrentPlayer();
        if (currentPlayer == null || currentPlayer.NetworkChallenges == null) {
            return;
        }

        previousChallengeText.text = LanguageContext.GetScriptLanguageEntry(eventHistoryText);
        previousChallengeInformation.text = string.Format(LanguageContext.GetScriptLanguageEntry(rewardsToCollectText),
            CalculateRewardCount(currentPlayer, currentPlayer.NetworkChallenges.pastChallenges));
    }

    /// <summary>
    /// Counts the past challenges, ended less than ExpireDuration ago, with an unclaimed position
    /// (1 to 100) or an unclaimed tier reached, or with an alliance position the player shares.
    /// Each challenge counts once.
    /// </summary>
    private int CalculateRewardCount(Player player, List<Challenge> challenges) {
        int rewardCount = 0;
        for (int i = 0; i < challenges.Count; i++) {
            Challenge challenge = challenges[i];
            // Expired challenges no longer count. Example: with EndTime 1000 and an ExpireDuration
            // of 500, the challenge counts up to server time 1499 and stops at 1500.
            if (challenge.EndTime + ComponentPanelPastChallenge.ExpireDuration <= TimerManager.GetServerTimeSeconds()) {
                continue;
            }

            ChallengeContrib contrib = player.GetChallengeContrib(challenge);
            if (contrib != null) {
                // An unclaimed ranked position from 1 to 100 counts, and the tier check is skipped
                // so the challenge counts only once.
                if (!contrib.ClaimedPosition && contrib.Position >= 1 && contrib.Position <= 100) {
                    rewardCount++;
                    continue;
                }

                // Otherwise, any reached tier above ClaimedTier counts. Example: tiers need 100,
                // 300 and 600 points, with 350 points and ClaimedTier 0; tier 0 fails the
                // ClaimedTier check, tier 1 is reached, so it counts. With ClaimedTier 1, tier 2
                // is not reached and nothing counts.
                ChallengeBracket bracket = challenge.GetChallengeBracket(contrib.CoreLevel);
                for (int j = 0; j < bracket.tiers.Count; j++) {
                    if (contrib.PositionPoints >= bracket.tiers[j].PointsRequired && contrib.ClaimedTier < j) {
                        rewardCount++;
                        break;
                    }
                }
            } else if (challenge.RequireAlliance && player.HasAlliance() && player.AllianceJoinTime < challenge.EndTime) {
                List<ChallengePosition> positions = player.NetworkAlliance.challengePositions;
                for (int j = 0; j < positions.Count; j++) {
                    if (positions[j].Challenge == challenge.UniqueId) {
                        rewardCount++;
                        break;
                    }
                }
            }
        }

        return rewardCount;
    }

    public override bool BlockInput() {
        return false;
    }
}
