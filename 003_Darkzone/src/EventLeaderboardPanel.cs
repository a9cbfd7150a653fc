/*
 * Shows an event's leaderboard: the local player's own rank, coloured by tier, and the ranked rows
 * fetched from the server, grouped under one header per position bonus. SetLeaderboardPanel clears
 * old rows, starts a ChallengeFetchRankingTask and fills the own-rank line at once from the
 * player's cached data. OnEventTopListAvailable later stores the fetched list and calls
 * PopulateLeaderboardWithHeaders once for each bonus. challenge.RequireAlliance decides at every
 * step whether alliance or player data is used. Every spawned header and row is kept in
 * spawnedPrefabList so that ClearList can remove them together.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class EventLeaderboardPanel : MonoBehaviour {

    /// <summary>
    /// The attribute pairs the lookup key with its English default text, and the key is what gets
    /// passed to LanguageContext.GetScriptLanguageEntry.
    /// </summary>
    [Translate("Your Leaderboard Rank:")] public const string yourLeaderboardRankText = "your_leaderboard_rank_text";
    [Translate("Your Alliance Rank:")] public const string yourAlliancedRankText = "your_alliance_rank_text";

    public Text yourRank;
    public Image yourIcon;

    public ComponentPanelEventRankHeader headerPrefab;
    public ComponentPanelEventRankPlayer playerPrefab;
    public ComponentPanelEventRankAlliance alliancePrefab;
    public Transform spawnArea;
    public GameObject loadingSwirlPanel;

    /// <summary>
    /// Holds every header and row created under spawnArea, in spawn order; ClearList hands this
    /// list to UnityUtils.ClearGameObjectList.
    /// </summary>
    private List<GameObject> spawnedPrefabList = new List<GameObject>();

    private Challenge challenge;
    private List<Player> playerList;
    /// <summary>
    /// Rank returned with the fetch. The row whose displayed rank equals it is tinted as the
    /// player's own row.
    /// </summary>
    private int playerPosition;
    private List<Alliance> allianceList;
    private int alliancePosition;
    /// <summary>
    /// True from a successful Execute until the callback runs, so a second SetLeaderboardPanel call
    /// does not start another fetch or another subscription.
    /// </summary>
    private bool fetchingLeaderboard;


    /// <summary>
    /// Must run before any fetched rows can appear, because it sets this.challenge, which the
    /// callback and row builder read. Calling it again removes the old rows first.
    /// </summary>
    public void SetLeaderboardPanel(Challenge challenge) {
        this.challenge = challenge;

        ClearList();

        // The task object is built on every call, but it only runs and is only subscribed when no
        // fetch is in flight.
        ChallengeFetchRankingTask fetchTopPlayersTask = new ChallengeFetchRankingTask(challenge, challenge.UniqueId);
        // The flag is tested first, so Execute is not called at all while an earlier fetch is
        // still outstanding.
        if (!fetchingLeaderboard && fetchTopPlayersTask.Execute()) {
            fetchingLeaderboard = true;
            EnableSpinner();
            fetchTopPlayersTask.EventTopListAvailable += OnEventTopListAvailable;
        }

        // Player's rank in challenge
        int challengeRank = 0;

        // Placeholder string
        string challengeRankString = "-";

        Player currentPlayer = Player.GetCurrentPlayer();

        if (challenge.RequireAlliance) {
            if (currentPlayer.HasAlliance()) {
                Alliance networkAlliance = currentPlayer.NetworkAlliance;

                if (networkAlliance == null) {
                    LogUtils.LogWarning("Network alliance was null, but the player has an alliance.");
                } else {
                    // No break, so if several entries match the challenge, the last one's position
                    // is used.
                    for (int i = 0; i < networkAlliance.challengePositions.Count; i++) {
                        ChallengePosition position = networkAlliance.challengePositions[i];
                        if (challenge.UniqueId == position.Challenge) {
                            challengeRank = position.Position;
                        }
                    }
                }
            }
        } else {
            // Solo events read the rank from the player's own contribution record, and the null
            // check below covers a missing record.
            ChallengeContrib challengeContrib = currentPlayer.GetChallengeContrib(challenge);
            // Beware!  ChallengeContrib isn't dependable.  It's possible the player doesn't have an entry for
            // an event/challenge they are currently a part of.
            if (challengeContrib != null) {
                challengeRank = challengeContrib.Position;
            }
        }

        // A rank of 0 means none was found and leaves the "-" placeholder. Any positive rank is
        // passed through CostUtils.LargeValueFormat.
        if (challengeRank > 0) {
            challengeRankString = CostUtils.LargeValueFormat(challengeRank);
        }

        string rankText = (LanguageContext.GetScriptLanguageEntry(yourLeaderboardRankText));
        yourRank.text = rankText + " <b>" + challengeRankString + "</b>";


        // Tiers are 1, 2–10, 11–25, 26–50 and 51–100, and everything else (including 0) gets
        // mainColor. For example, rank 37 gives Rank2650Color.
        if (challengeRank == 1) {
            yourIcon.color = TextUtils.Rank1Color;
        }
        else if (challengeRank >= 2 && challengeRank <= 10) {
            yourIcon.color = TextUtils.Rank210Color;
        }
        else if (challengeRank >= 11 && challengeRank <= 25) {
            yourIcon.color = TextUtils.Rank1125Color;
        }
        else if (challengeRank >= 26 && challengeRank <= 50) {
            yourIcon.color = TextUtils.Rank2650Color;
        }
        else if (challengeRank >= 51 && challengeRank <= 100) {
            yourIcon.color = TextUtils.Rank51100Color;
        }
        else {
            yourIcon.color = TextUtils.mainColor;
        }
    }

    /// <summary>
    /// Runs when the ranking task reports back. Headers are built in the order of
    /// challenge.positionBonuses.
    /// </summary>
    void OnEventTopListAvailable(object sender, EventArgs e) {
        if (this.IsDestroyed()) {
            return;
        }

        // The flag is cleared before the type check, so a reply without LeaderboardEventArgs
        // allows a new fetch but leaves the spinner showing and builds no rows.
        fetchingLeaderboard = false;
        LeaderboardEventArgs leaderboardData = e as LeaderboardEventArgs;
        if (leaderboardData != null) {
            DisableSpinner();

            // Only the list for the current mode is replaced; the other mode's list keeps whatever
            // it held before.
            if (challenge.RequireAlliance) {
                alliancePosition = leaderboardData.Position;
                allianceList = leaderboardData.Alliance;
            } else {
                playerPosition = leaderboardData.Position;
                playerList = leaderboardData.Players;
            }

            int positionBonuses = challenge.positionBonuses.Count;
            for (int i = 0; i < positionBonuses; i++) {
                PopulateLeaderboardWithHeaders(challenge, i);
            }
        }
    }

    /// <summary>
    /// Builds header i and then its rows. For MinPosition 2 and MaxPosition 10, the label reads
    /// "&lt;rank_text&gt; 2 - 10"; when min equals max, it reads "&lt;rank_text&gt; 1" alone.
    /// </summary>
    void PopulateLeaderboardWithHeaders(Challenge challenge, int i) {
        GameObject headerObj = UnityUtils.Instantiate2D(headerPrefab.gameObject, spawnArea.gameObject);
        ComponentPanelEventRankHeader headerComponent = headerObj.GetComponent<ComponentPanelEventRankHeader>();

        spawnedPrefabList.Add(headerObj);

        ChallengePositionBonus positionBonus = challenge.positionBonuses[i];
        int minPosition = positionBonus.MinPosition;
        int maxPosition = positionBonus.MaxPosition;
        string rankString = (LanguageContext.GetScriptLanguageEntry("rank_text")) + " " + minPosition;

        if (minPosition != maxPosition) {
            rankString += " - " + maxPosition;
        }

        // By this point the header is already spawned and tracked, so a missing reward leaves an
        // unset header with no rows under it.
        if (positionBonus.Reward == null) {
            LogUtils.LogError("Can't find reward for header - " + i);
            return;
        }

        // Only the first currency entry is shown. If the reward has both currencies and units,
        // SetRank is called twice, with the unit call last.
        List<Currency> currencies = positionBonus.Reward.GetCurrencies();
        if (currencies != null && currencies.Count > 0) {
            long currencyQuantity = currencies[0].Quantity;

            CurrencyType currencyType = currencies[0].Subtype.GetCurrencyType();
            headerComponent.SetRank(TextUtils.SafeGetRankColour(i), rankString, currencyQuantity, currencyType);
        }

        List<Unit> units = positionBonus.Reward.GetUnits();
        if (units != null && units.Count > 0) {
            long unitQuantity = units[0].Quantity;
            headerComponent.SetRank(TextUtils.SafeGetRankColour(i), rankString, unitQuantity, units[0].Subtype);
        }

        // Restarts the stripe pattern for each header, so the first row under every header has
        // invertRow false.
        bool invertRow = false;
        // j is a zero-based list index, and the displayed rank is j + 1. For the range 2–10, j
        // runs from 1 to 9.
        for (int j = minPosition - 1; j < maxPosition; j++) {
            if (challenge.RequireAlliance) {
                // Stops the range early when the fetched list is shorter than the bonus range.
                if (j >= allianceList.Count) {
                    break;
                }

                GameObject allianceObj = UnityUtils.Instantiate2D(alliancePrefab.gameObject, spawnArea.gameObject);
                ComponentPanelEventRankAlliance allianceComponent = allianceObj.GetComponent<ComponentPanelEventRankAlliance>();

                spawnedPrefabList.Add(allianceObj);

                Alliance alliance = allianceList[j];
                allianceComponent.SetAllianceWithTag(alliance, j + 1, alliance.Name, alliance.Tag, alliance.Points, invertRow);
                invertRow = !invertRow; // for the zebra stripes.

                // The row is highlighted when its displayed rank j + 1 equals the fetched position.
                if (j + 1 == alliancePosition) {
                    allianceComponent.GetComponent<Image>().color = TextUtils.inactiveColor;
                }
            } else {
                if (j >= playerList.Count) {
                    break;
                }

                GameObject playerObj = UnityUtils.Instantiate2D(playerPrefab.gameObject, spawnArea.gameObject);
                ComponentPanelEventRankPlayer playerComponent = playerObj.GetComponent<ComponentPanelEventRankPlayer>();

                spawnedPrefabList.Add(playerObj);

                Player player = playerList[j];
                playerComponent.SetPlayerWithAlliance(player, j + 1, player.Name, player.AllianceTag, player.Points, invertRow);
                invertRow = !invertRow; // for the zebra stripes.

                // Same own-row highlight as in the alliance branch, compared against
                // playerPosition.
                if (j + 1 == playerPosition) {
                    playerComponent.GetComponent<Image>().color = TextUtils.inactiveColor;
                }
            }
        }
    }

    /// <summary>
    /// Public so callers can empty the panel. SetLeaderboardPanel also calls it before every fetch.
    /// </summary>
    public void ClearList() {
        UnityUtils.ClearGameObjectList(spawnedPrefabList);
    }

    /// <summary>
    /// loadingSwirlPanel is optional; both spinner helpers do nothing when it is unassigned.
    /// </summary>
    void EnableSpinner() {
        if (loadingSwirlPanel != null) { 
            loadingSwirlPanel.SetActive(true);
        }
    }

    void DisableSpinner() {
        if (loadingSwirlPanel != null) {
            loadingSwirlPanel.SetActive(false);
        }
    }
}
