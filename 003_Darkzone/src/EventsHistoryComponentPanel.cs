/*
 * Shows one finished challenge in an event history list: its name, how long ago it ended, the
 * current player's points and rank, a claim button and a leaderboard fetched from the server. Init
 * stores the challenge and calls PopulatePanel, which fills the text, calls Refresh to set the
 * claim state, and starts a ranking fetch whose callback builds the top two rank headers with
 * their rows. The full-leaderboard button then spawns the extended list on its first use; later
 * clicks only hide or show those objects. Refresh sets canClaimPosition and canClaimTier, which
 * the claim click reads to decide which collect tasks to run before opening the reward panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Analytics;

/// <summary>
/// The public fields are assigned in the Unity inspector, and the button handlers hooked in Awake
/// read the challenge stored by Init.
/// </summary>
public class EventsHistoryComponentPanel : MonoBehaviour 
{
	/// <summary>
	/// Used as the count of headers built when the ranking arrives, and each count is an index into
	/// positionBonuses, so the challenge needs at least this many bonuses.
	/// </summary>
	private const int NUM_HEADERS = 2;			//Minimum number of headers to display
	/// <summary>
	/// A ranged top header spawns list indices 1 up to NUM_PLAYERS - 1, shown as ranks 2 to 5.
	/// </summary>
	private const int NUM_PLAYERS = 5;			//Minimum players to display
	private const int NUM_ALLIANCES = 5;		//Minimum alliances to display

	/// <summary>
	/// In seconds, since Refresh adds it to challenge.EndTime and compares the sum with server time
	/// in seconds; past that sum the claim button is hidden. Public static, so a change affects
	/// every panel.
	/// </summary>
	public static long EXPIRE_DURATION = 518400L;

	private Challenge challenge;

	/// <summary>
	/// Each Translate attribute pairs default text with a key; the field holds the key, which is
	/// passed to LanguageContext.GetScriptLanguageEntry.
	/// </summary>
	[Translate("Points:")]
	private static readonly string eventsPointsText = "events_points";
	[Translate("Your Rank:")]
	private static readonly string yourRankText = "your_rank";
	[Translate("Alliance Rank:")]
	private static readonly string allianceRankText = "alliance_rank";
	[Translate("Full Leaderboard")]
	private static readonly string fullLeaderboardText = "full_leaderboard_text";
	[Translate("Hide Leaderboard")]
	private static readonly string hideLeaderboardText = "hide_leaderboard_text";
	[Translate("Claim Reward")]
	private static readonly string claimRewardText = "claim_reward_text";
	/// <summary>
	/// The {0} placeholder receives the string built by GetPastEventEndTime in PopulatePanel.
	/// </summary>
	[Translate("Ended {0} Ago")]
	private static readonly string endedAgo = "ended_ago";

	public Text eventName;
	public Text endTimeText;
	public Image pointsImage;
	public Text pointsText;
	public Image rankImage;
	public Text rankText;

	public Text leaderboardButtonText;
	public Text claimText;
	public Button claimReward;
	public Button fullLeaderboard;

	public Sprite inactiveButtonSprite;
	public Sprite activeButtonSprite;

	public ComponentPanelEventRankHeader headerPrefab;
	public ComponentPanelEventRankPlayer playerPrefab;
	public ComponentPanelEventRankAlliance alliancePrefab;
	public Transform spawnArea;

	/// <summary>
	/// Both flags are written by Refresh and read by OnClaimRewardButtonClick to choose which
	/// collect tasks to run.
	/// </summary>
	private bool canClaimPosition;
	private bool canClaimTier;
	/// <summary>
	/// Alliance position for this challenge, found in Refresh when the player has no usable
	/// contrib; the claim click uses it to build a contrib for an alliance-only claim.
	/// </summary>
	private long alliancePosition;

	public GameObject loadingSwirlPanel;

	/// <summary>
	/// Filled by the ranking callback; only one of the two is set, depending on
	/// challenge.RequireAlliance, and index k holds rank k + 1.
	/// </summary>
	private List<Player> playerPowerList;
	private List<Alliance> alliancePowerList;

	/// <summary>
	/// headerInstanceList keeps the headers from the first build, and index 1 is rewritten by the
	/// extended toggle; extendedLeaderboardInstanceList keeps every object spawned for the extended
	/// view so it can be hidden or shown together, and may hold nulls from spawns past the list
	/// end.
	/// </summary>
	private List<GameObject> headerInstanceList = new List<GameObject>();
	private List<GameObject> extendedLeaderboardInstanceList = new List<GameObject>();

	/// <summary>
	/// isLeaderboardPopulated stops PopulatePanel from fetching again; isExtendedPopulated makes
	/// later leaderboard clicks toggle visibility instead of spawning again.
	/// </summary>
	private bool isLeaderboardPopulated = false;
	private bool isExtendedPopulated = false;

	private bool extendedLeaderboardActive = false;

	public void Awake()
	{
		// Listeners are added once per instance here, so repeated Init calls do not add duplicate
		// handlers.
		claimReward.onClick.AddListener( () => OnClaimRewardButtonClick() );
		fullLeaderboard.onClick.AddListener( () => OnEventHistoryLeaderboardButtonClick() );
	}

	public void Init(Challenge challenge)
	{
		// Must be stored before PopulatePanel, since it and Refresh both read the challenge.
		this.challenge = challenge;
		PopulatePanel();
	}

	public void Refresh()
	{
		// Without a current player nothing on the panel changes.
		Player player = Player.GetCurrentPlayer();
		if(player == null)
			return;

		ChallengeContrib challengeContrib = player.GetChallengeContrib(challenge);

		// Reset so an alliance position from an earlier refresh does not carry over.
		alliancePosition = 0;
		// A processed challenge with a negative Position means the player was not ranked, which is
		// handled like having no contrib at all.
		if(challengeContrib == null || ( challenge.Processed && challengeContrib.Position < 0) )		//We might be in an alliance even though we don't have a contrib
		{
			pointsText.text = LanguageContext.GetScriptLanguageEntry("notavailabe_rank");
			rankText.text = LanguageContext.GetScriptLanguageEntry("notavailabe_rank");

			if(challenge.RequireAlliance && player.HasAlliance())		//Also just in case our player is ina alliance, display that information as well
			{
				Alliance alliance = player.NetworkAlliance;

				// Only the first entry whose Challenge id matches is used; if none matches, the
				// texts stay "not available" and alliancePosition stays 0.
				for(int a = 0; a < alliance.challengePositions.Count; a++)
				{
					ChallengePosition position = alliance.challengePositions[a];

					if(challenge.UniqueId == position.Challenge)
					{
						long points = position.Points;
						alliancePosition = position.Position;

						SetDisplayPosition(points, alliancePosition);
						// The challenge's EndTime is passed because there is no contrib to supply
						// one.
						SetClaimButton(alliancePosition, position.PositionTime, challenge.EndTime);
						break;
					}
				}
			}
		}
		else
		{
			SetDisplayPosition(challengeContrib.Points, challengeContrib.Position);
			SetClaimButton(challengeContrib.Position, challengeContrib.PositionTime, challengeContrib.EndTime);
		}

		

		bool tierIsTrue = false;
		// The claim checks run only while server time is before EndTime + EXPIRE_DURATION;
		// otherwise tierIsTrue stays false and the flags keep their earlier values.
		if(challenge.EndTime + EXPIRE_DURATION > TimerManager.GetServerTimeSeconds())
		{
			if(challengeContrib != null)
			{
				//Provides opportunity for the collect button to enable itself if a player is in a league. Without it,
				//the collect button stays disabled as there is a check in components panel that disables it if not in an alliance
				if(challenge.Processed && challengeContrib.Position < 0)
				{
					tierIsTrue = false;
					canClaimPosition = false;
				}
				
				else
				{
					if(!challengeContrib.ClaimedPosition && challengeContrib.Position <= 100)          //Position is now -1 if a player isn't ranked to prevent them getting bonuses
					{
						tierIsTrue = true;
						canClaimPosition = true;
					}

					// The bracket is picked by the contrib's CoreLevel, and the loop stops at the
					// first tier whose PointsRequired is not met, so it relies on tiers being
					// ordered by rising points.
					ChallengeBracket bracket = challenge.GetChallengeBracket(challengeContrib.CoreLevel);
					
					// Example: tiers needing 100, 500 and 1000 points with PositionPoints 600 and
					// ClaimedTier 0: tier 0 passes but 0 < 0 is false, tier 1 passes and sets
					// canClaimTier, tier 2 breaks, and pointsImage ends on the sprite for index 1.
					for(int i = bracket.tiers.Count, a = 0; a < i; a++)
					{
						if(challengeContrib.PositionPoints >= bracket.tiers[a].PointsRequired)
						{
							if(challengeContrib.ClaimedTier < a)
							{
								tierIsTrue = true;
								canClaimTier = true;
								
							}

							pointsImage.sprite = ResourceManager.GetEventSpriteResource(a);
						}
						else
							break;
					}
				}
			}
			else if(challenge.RequireAlliance == true)
			{
				// Joining the alliance at or after the challenge end makes the player ineligible
				// for its position reward.
				if(player.AllianceJoinTime >= challenge.EndTime)
				{
					tierIsTrue = false;
					canClaimPosition = false;
				}
				else
				{
					// alliancePosition comes from the loop above and is 0 when no matching entry
					// was found.
					if(alliancePosition > 0 && alliancePosition <= 100)			//For alliances where we don't have a challenge contrib
					{
						tierIsTrue = true;
						canClaimPosition = true;
					}
				}
			}
		}

		// Only the button's visibility is set here; its enabled state and sprite come from
		// SetClaimButton.
		if (tierIsTrue == true)
		{
			claimReward.gameObject.SetActive(true); 
		}
		else
		{
			claimReward.gameObject.SetActive(false);
		}
	}

	public Challenge GetChallenge()
	{
		return challenge;
	}

	/// <summary>
	/// Reports the Button component's enabled flag set by SetClaimButton, not whether the button's
	/// GameObject is active.
	/// </summary>
	public bool IsClaimButtonEnabled()
	{
		if(claimReward.enabled)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	private void PopulatePanel()
	{
		// Kept off until the ranking callback has built the headers, because the extended-view
		// handler indexes headerInstanceList and the player or alliance list.
		fullLeaderboard.interactable = false;

		eventName.text = LanguageContext.GetServerLanguageEntry(challenge.Name);
		endTimeText.text = string.Format( LanguageContext.GetScriptLanguageEntry( endedAgo ), GetPastEventEndTime() );

		Refresh();		//Get current players points here so we can spawn them into the widget. 

		if(isLeaderboardPopulated)
			return;

		// If Execute returns false, no handler is attached and the spinner is not shown, so the
		// leaderboard stays empty and its button non-interactable.
		ChallengeFetchRankingTask rankingTask = new ChallengeFetchRankingTask(challenge, challenge.UniqueId);

		if (rankingTask.Execute())
		{
			EnableSpinner();
			rankingTask.EventTopListAvailable += OnEventTopListAvailable;
		}
	}

	/// <summary>
	/// Color bands are 1, 2-10, 11-25, 26-50 and 51-100; for example position 37 gets
	/// rank2650Color. Zero, negative or above 100 hides the rank image, and no branch here makes it
	/// active again.
	/// </summary>
	public void SetDisplayPosition(long points, long position)
	{
		pointsText.text = LanguageContext.GetScriptLanguageEntry(eventsPointsText) + " <color=9AD5FE><b>" + CostUtils.DisplayShortenedValue(points) + "</b></color>";

		if(position == 1)
		{
			rankImage.color = TextUtils.rank1Color;
		}
		else if(position >= 2 && position <= 10)
		{
			rankImage.color = TextUtils.rank210Color;
		}
		else if(position >= 11 && position <= 25)
		{
			rankImage.color = TextUtils.rank1125Color;
		}
		else if(position >= 26 && position <= 50)
		{
			rankImage.color = TextUtils.rank2650Color;
		}
		else if(position >= 51 && position <= 100)
		{
			rankImage.color = TextUtils.rank51100Color;
		}
		else
		{
			rankImage.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Position 0 or below, or a positionTime before endTime, shows a disabled "calculating" button
	/// with a dash for the rank; for example positionTime 900 with endTime 1000 counts as not
	/// final. Otherwise the button is enabled and shows the formatted rank. The label is the
	/// alliance rank text when the challenge requires an alliance.
	/// </summary>
	public void SetClaimButton(long position, long positionTime, long endTime)
	{
		if(position <= 0 || positionTime < endTime)
		{
			claimReward.enabled = false;
			claimReward.GetComponent<Image>().sprite = inactiveButtonSprite;
			claimText.text = LanguageContext.GetScriptLanguageEntry("calculating_text");

			if(challenge.RequireAlliance)
				rankText.text = LanguageContext.GetScriptLanguageEntry(allianceRankText) + " <color=9AD5FE><b> - </b></color>";
			else
				rankText.text = LanguageContext.GetScriptLanguageEntry(yourRankText) + " <color=9AD5FE><b> - </b></color>";
		}
		else
		{
			claimReward.GetComponent<Image>().sprite = activeButtonSprite;
			claimReward.enabled = true;
			claimText.text = LanguageContext.GetScriptLanguageEntry(claimRewardText);

			if(challenge.RequireAlliance) 
				rankText.text = LanguageContext.GetScriptLanguageEntry(allianceRankText) + " <color=9AD5FE><b>" + CostUtils.LargeValueFormat(position) + "</b></color>";
			else
				rankText.text = LanguageContext.GetScriptLanguageEntry(yourRankText) + " <color=9AD5FE><b>" + CostUtils.LargeValueFormat(position) + "</b></color>";
		}
	}

	private void OnEventTopListAvailable(object sender, EventArgs e)
	{
		// Any other EventArgs type is ignored, which leaves the spinner showing.
		LeaderboardEventArgs eventArgs = e as LeaderboardEventArgs;

		if (eventArgs != null)
		{
			// Unity's overloaded equality makes this true once the component is destroyed, so a
			// reply arriving after the panel is gone does nothing.
			if (this == null)
			{
				return;
			}

			DisableSpinner();

			if(challenge.RequireAlliance)			//Sets alliance leaderboard on event panel
			{
				alliancePowerList = eventArgs.Alliance;

				// Builds the headers for positionBonuses 0 and 1, each with its rows.
				for(int i = 0; i < NUM_HEADERS; i++)
				{
					SetUpTopAlliances(challenge, i);
				}

				fullLeaderboard.interactable = true;
				isLeaderboardPopulated = true;
			}
			else
			{
				playerPowerList = eventArgs.Players;

				for(int i = 0; i < NUM_HEADERS; i++)
				{
					SetUpTopPlayers(challenge, i);
				}

				fullLeaderboard.interactable = true;
				isLeaderboardPopulated = true;
			}	
		}
	}

	/// <summary>
	/// Index i is zero-based and shown as rank i + 1; past the list end nothing is spawned and null
	/// is returned. Rows are parented to spawnArea in the order they are spawned.
	/// </summary>
	private GameObject SpawnPlayers(Challenge challenge, int i)
	{
		if(i >= playerPowerList.Count)
			return null;

		GameObject go = UnityUtils.Instantiate2D(playerPrefab.gameObject, spawnArea.gameObject);
        ComponentPanelEventRankPlayer playerRank = go.GetComponent<ComponentPanelEventRankPlayer>();

		Player player = playerPowerList[i];
		playerRank.SetPlayerWithAlliance(player, i+1, player.Name, player.AllianceTag, player.Points);

		return go;
	}

	private GameObject SpawnAlliance(Challenge challenge, int i)
	{
		if(i >= alliancePowerList.Count)
			return null;

		GameObject go = UnityUtils.Instantiate2D(alliancePrefab.gameObject, spawnArea.gameObject);
		ComponentPanelEventRankAlliance allianceRank = go.GetComponent<ComponentPanelEventRankAlliance>();

		Alliance alliance = alliancePowerList[i];
		allianceRank.SetAllianceWithTag(alliance, i + 1, alliance.Name, alliance.Tag, alliance.Points);

		return go;
	}

	private void SetUpTopPlayers(Challenge challenge, int i)
	{
		if(i > playerPowerList.Count)
			return;

		// The header is spawned before its rows, and kept in headerInstanceList so the extended
		// toggle can rewrite it.
		GameObject go = UnityUtils.Instantiate2D(headerPrefab.gameObject, spawnArea.gameObject);
        ComponentPanelEventRankHeader rank = go.GetComponent<ComponentPanelEventRankHeader>();
		headerInstanceList.Add(go);

        int minRank = challenge.positionBonuses[i].MinPosition;
        int maxRank = challenge.positionBonuses[i].MaxPosition;

		// A bonus ending at rank 10 is shown as ending at 5 here, matching the rows spawned below;
		// the extended view later shows the real MaxPosition.
		if(maxRank == 10)
		{
			maxRank = 5;
		}

		string rankText;

		if(minRank == maxRank)			//To change 1 - 1 to 1
		{
			rankText = LanguageContext.GetScriptLanguageEntry("rank_text") + " " + (minRank);
			SpawnPlayers(challenge, i);
		}
		else
		{
			rankText = LanguageContext.GetScriptLanguageEntry("rank_text") + " " + (minRank) + " - " + (maxRank);

			// The rows are list indices 1 to 4, whatever minRank is; for example a bonus 2-10
			// reads "Rank 2 - 5" over four rows.
			for (int j = 1; j < NUM_PLAYERS; j++)
			{
				SpawnPlayers(challenge, j);
            }
		}

		// With no reward or no currencies the header and rows stay spawned but SetRank is never
		// called on the header.
		if(challenge.positionBonuses[i].Reward == null)
        {
            LogUtils.LogError("Can't find reward for header - " + i);
            return;
		}

        List<Currency> currencies = challenge.positionBonuses[i].Reward.GetCurrencies();

		if(currencies == null)
        {
            LogUtils.LogError("Can't find currency for header - " + i);
            return;
        }

        // Only the first currency of the reward is displayed.
        long displayValue = currencies[0].Quantity;
        CurrencyType type = EnumUtils.GetCurrencyType(currencies[0].Subtype);  

		// TextUtils.colors is indexed by the header index.
		rank.SetRank(TextUtils.colors[i], rankText, displayValue, type);			//Creates top leaderboard
	}

	/// <summary>
	/// Same steps as SetUpTopPlayers, but it reads alliancePowerList and spawns alliance rows.
	/// </summary>
	private void SetUpTopAlliances(Challenge challenge, int i)
	{
		if(i > alliancePowerList.Count)
			return;

		GameObject go = UnityUtils.Instantiate2D(headerPrefab.gameObject, spawnArea.gameObject);
        ComponentPanelEventRankHeader rank = go.GetComponent<ComponentPanelEventRankHeader>();
		headerInstanceList.Add(go);

        int minRank = challenge.positionBonuses[i].MinPosition;
        int maxRank = challenge.positionBonuses[i].MaxPosition;

		if(maxRank == 10)
		{
			maxRank = 5;
		}

		string rankText;

		if(minRank == maxRank)			//To change 1 - 1 to 1
		{
			rankText = LanguageContext.GetScriptLanguageEntry("rank_text") + " " + (minRank);
			SpawnAlliance(challenge, i);
		}
		else
		{
			rankText = LanguageContext.GetScriptLanguageEntry("rank_text") + " " + (minRank) + " - " + (maxRank);

			for (int j = 1; j < NUM_ALLIANCES; j++)
			{
				SpawnAlliance(challenge, j);
            }
		}

		if(challenge.positionBonuses[i].Reward == null)
        {
            LogUtils.LogError("Can't find reward for header - " + i);
            return;
		}

        List<Currency> currencies = challenge.positionBonuses[i].Reward.GetCurrencies();

		if(currencies == null)
        {
            LogUtils.LogError("Can't find currency for header - " + i);
            return;
        }

        long displayValue = currencies[0].Quantity;
        CurrencyType type = EnumUtils.GetCurrencyType(currencies[0].Subtype);  

		rank.SetRank(TextUtils.colors[i], rankText, displayValue, type);			//Creates top leaderboard
	}

    /// <summary>
    /// Elapsed seconds since EndTime are formatted as minutes only under an hour, hours and minutes
    /// under a day, otherwise days, hours and minutes, with localized suffixes. Example: 93784
    /// seconds is 1 day 2 h 3 m 4 s, giving "1" + days + " 02" + hours + " 03" + minutes; seconds
    /// are dropped.
    /// </summary>
    string GetPastEventEndTime()
    {
        long time = TimerManager.GetServerTimeSeconds() - challenge.EndTime;
        TimeSpan ts = TimeSpan.FromSeconds(time);

        String timeString = string.Empty;

        if (ts.Days == 0 && ts.Hours == 0)
        {
            string minutes = LanguageContext.GetScriptLanguageEntry("minutes_short");
            timeString = string.Format("{0:D2}" + minutes, ts.Minutes);
        }
        else if(ts.Days == 0)
        {
            string hours = LanguageContext.GetScriptLanguageEntry("hours_short");
            string minutes = LanguageContext.GetScriptLanguageEntry("minutes_short"); 
            timeString = string.Format("{0:D2}" + hours + " {1:D2}" + minutes, ts.Hours, ts.Minutes);
        }
        else
        {
            string hours = LanguageContext.GetScriptLanguageEntry("hours_short");
            string minutes = LanguageContext.GetScriptLanguageEntry("minutes_short"); 
            string days = LanguageContext.GetScriptLanguageEntry("days_short"); 
            timeString = string.Format("{0}" + days + " {1:D2}" + hours + " {2:D2}" + minutes, ts.Days, ts.Hours, ts.Minutes);
        }

        return timeString;
    }

	/// <summary>
	/// Collects tier and position rewards as the flags allow, updating the local contrib only after
	/// each collect task's Execute succeeds, then opens the reward panel with whatever was gathered
	/// and hides the claim button.
	/// </summary>
	private void OnClaimRewardButtonClick()
	{
		List<Currency> currency = new List<Currency>();
		List<Item> items = new List<Item>();
		List<Cache> caches = new List<Cache>();

		Player currentPlayer = Player.GetCurrentPlayer();

		if(currentPlayer == null)
			return;

		ChallengeContrib contrib = currentPlayer.GetChallengeContrib(challenge);

		// Refresh sets canClaimTier only inside its branch that had a contrib, which this branch
		// dereferences.
		if(canClaimTier == true)		//Initiates collect tag on server to finalize the reward
		{
			ChallengeCollectRewardsTask tierTask = new ChallengeCollectRewardsTask(challenge.UniqueId, challenge, ChallengeCollectRewardsTask.collectType.tiers);

			if(tierTask.Execute())
			{
				ChallengeBracket bracket = challenge.GetChallengeBracket(contrib.CoreLevel);
				
				// Every reached tier above ClaimedTier is collected, raising ClaimedTier each
				// time; for example ClaimedTier 0 with tiers 0 to 2 reached collects tiers 1 and 2
				// and leaves ClaimedTier at 2. This loop does not stop at the first unmet tier.
				for(int i = bracket.tiers.Count, a = 0; a < i; a++)
				{
					ChallengeTier tier = bracket.tiers[a];
					
					if(contrib.PositionPoints >= tier.PointsRequired && contrib.ClaimedTier < a)
					{
						contrib.ClaimedTier = a;
						
						if(tier.Reward.GetCurrencies() != null)
							currency.AddRange(tier.Reward.GetCurrencies());
						
						if(tier.Reward.GetItems() != null)
							items.AddRange(tier.Reward.GetItems());
						
						if(tier.Reward.GetCaches() != null)
							caches.AddRange(tier.Reward.GetCaches());

						// The counter name is built from the tier's Subtype and raised once per
						// collected tier.
						currentPlayer.AdjustCounter("challenge_earn_" + tier.Subtype + "_tier", 1);
					}
				}

				// Sent once, with the ClaimedTier left after the loop.
				AnalyticsEventsManager.Get().SendEventCollect((int)challenge.PointSource, contrib.ClaimedTier);
			}
		}

		Currency positionCurrency = null;

		if(canClaimPosition == true)		//Initiates collect tag on server to finalize the reward
		{
			// A local contrib carrying the alliance position gives the bonus lookup and the reward
			// panel something to read, and adding it to the player's list lets later Refresh calls
			// find it.
			if(contrib == null)
			{
				//handle no ranking, but still playing in an alliance
				contrib = ChallengeContrib.Create(currentPlayer, challenge);
				contrib.Position = (int)alliancePosition;
				contrib.PositionTime = TimerManager.GetServerTimeSeconds();		//Just supply a server time, since our alliance is claiming rewards for us
				currentPlayer.challengeContrib.Add(contrib);
			}

			ChallengeCollectRewardsTask positionTask = new ChallengeCollectRewardsTask(challenge.UniqueId, challenge, ChallengeCollectRewardsTask.collectType.position);

			if(positionTask.Execute())
			{
				// Each bonus whose range contains the position overwrites positionCurrency, so
				// with overlapping ranges the last match wins; only the first currency of that
				// reward is used.
				for(int i = 0; i < challenge.positionBonuses.Count; i++)
				{
					ChallengePositionBonus siegeBonus = challenge.positionBonuses[i];

					if(contrib.Position >= siegeBonus.MinPosition && contrib.Position <= siegeBonus.MaxPosition)
					{
						positionCurrency = siegeBonus.Reward.GetCurrencies()[0];
						contrib.ClaimedPosition = true;
					}
				}
			}
		}

		UIController controller = UIController.GetUIController();
		// The lists are passed even when empty, as when neither collect task ran.
		controller.mainHudPanel.challengeRewardPanel.InitChallengeRewardPanel(challenge, contrib, currency, items, caches, positionCurrency );
		ActivityManager.Show(controller.mainHudPanel.challengeRewardPanel, true);

		claimReward.gameObject.SetActive(false);
	}

	private void EnableSpinner()
	{
		 loadingSwirlPanel.SetActive(true);
	}

	private void DisableSpinner()
	{
		loadingSwirlPanel.gameObject.SetActive(false);
	}

	public bool IsLeaderboardPopulated()
	{
		return isLeaderboardPopulated;
	}

	/// <summary>
	/// Shows or hides every extended object, rewrites the second header's range and the button
	/// label, and records the state. A non-zero overrideValue replaces MaxPosition: hiding passes 5
	/// so the header reads like "Rank 2 - 5" again, showing passes 0 to restore the real range.
	/// Null entries are skipped.
	/// </summary>
	private void UpdateButtonState(bool state, int overrideValue, string textString)
	{
		for(int a = 0; a < extendedLeaderboardInstanceList.Count; a++)
		{
			GameObject go = extendedLeaderboardInstanceList[a];

			if(go != null )
				go.SetActive(state);
		}

		int i = 1;

        int minRank = challenge.positionBonuses[i].MinPosition;     //Header set for the first <=5 players
		int maxRank = 0;

		if(overrideValue != 0)
		{
			maxRank = overrideValue;
		}
		else
		{
			maxRank = challenge.positionBonuses[i].MaxPosition;
		}

		string rankText = LanguageContext.GetScriptLanguageEntry("rank_text") + " " + (minRank) + " - " + (maxRank);
		headerInstanceList[1].GetComponent<ComponentPanelEventRankHeader>().SetText(rankText);

		leaderboardButtonText.text = LanguageContext.GetScriptLanguageEntry(textString);
		extendedLeaderboardActive = state;
	}

	private void OnEventHistoryLeaderboardButtonClick()
	{
		if(extendedLeaderboardActive == true)		//Hides panel when active
		{
			UpdateButtonState(false, 5, fullLeaderboardText);
		}
		else if(extendedLeaderboardActive == false && isExtendedPopulated == true)
		{
			UpdateButtonState(true, 0, hideLeaderboardText);
		}
		else
		{
			// First expansion: rewrites the second header with its full range and reward, spawns
			// that range's remaining rows, then a header plus rows for each later position bonus.
			// For a bonus 2-10 this adds list indices 5 to 9, shown as ranks 6 to 10.
			int i = 1;
			
			int minRank = challenge.positionBonuses[i].MinPosition;     //Header set for the first 5 players
			int maxRank = challenge.positionBonuses[i].MaxPosition;

			string rankText = LanguageContext.GetScriptLanguageEntry("rank_text") + " " + (minRank) + " - " + (maxRank);

			List<Currency> currencies = challenge.positionBonuses[i].Reward.GetCurrencies();

			if(currencies == null)
			{
				LogUtils.LogError("Can't find currency for header - " + i);
				return;
			}

			long displayValue = currencies[0].Quantity;
			CurrencyType type = EnumUtils.GetCurrencyType(currencies[0].Subtype);  

			// Headers exist only once the ranking callback has run, so a click before that stops
			// here.
			if(headerInstanceList == null || headerInstanceList.Count < 2)
			{
				LogUtils.LogWarning("Not setting header display list because header prefab list contains less than 2 entries!");
				return;
			}

			headerInstanceList[i].GetComponent<ComponentPanelEventRankHeader>().SetRank(TextUtils.colors[i], rankText, displayValue, type);			//Creates second leaderboard	

			int start = 5;		//Alliance and Player lists store 5 - 10 in here
			int num = maxRank;

			// Indices up to 4 were already spawned by the top setup, so this continues at 5 and
			// stops before maxRank.
			for(int j = start ; j < num ; j++)
			{
				if(challenge.RequireAlliance)		//If we have an alliance leaderboard, sets this up
				{
					extendedLeaderboardInstanceList.Add(SpawnAlliance(challenge, j));
				}
				else
				{
					extendedLeaderboardInstanceList.Add(SpawnPlayers(challenge, j));
				}
			}

			// Each bonus from index 2 on gets its own header and rows.
			for(int k = challenge.positionBonuses.Count, bonusCounter = 2; bonusCounter < k; bonusCounter++)
			{
				PopulateExpandedLeaderboard(challenge, bonusCounter);
			}

			isExtendedPopulated = true;
			leaderboardButtonText.text = LanguageContext.GetScriptLanguageEntry(hideLeaderboardText);
			extendedLeaderboardActive = true;
		}

		
	}

	/// <summary>
	/// Spawns a header for bonus i, then one row per rank from MinPosition to MaxPosition, reading
	/// list index rank - 1 and stopping at the list end; for example a bonus 11-25 over 18 entries
	/// gives ranks 11 to 18. Every object goes into extendedLeaderboardInstanceList so the toggle
	/// can hide it. A missing reward or currency list returns after the header, spawning no rows.
	/// </summary>
	private void PopulateExpandedLeaderboard(Challenge challenge, int i)
	{
		GameObject go = UnityUtils.Instantiate2D(headerPrefab.gameObject, spawnArea.gameObject);
        ComponentPanelEventRankHeader rank = go.GetComponent<ComponentPanelEventRankHeader>();
		extendedLeaderboardInstanceList.Add(go);

		ChallengePositionBonus siegeBonus = challenge.positionBonuses[i];

        int minRank = siegeBonus.MinPosition;
        int maxRank = siegeBonus.MaxPosition;
        string rankText = LanguageContext.GetScriptLanguageEntry("rank_text") + " " + (minRank) + " - " + (maxRank);

        if(siegeBonus.Reward == null)
        {
            LogUtils.LogError("Can't find reward for header - " + i);
            return;
        }

        List<Currency> currencies = siegeBonus.Reward.GetCurrencies();

		if(currencies == null)
        {
            LogUtils.LogError("Can't find currency for header - " + i);
            return;
        }

        long displayValue = currencies[0].Quantity;
        CurrencyType type = EnumUtils.GetCurrencyType(currencies[0].Subtype);  

		rank.SetRank(TextUtils.colors[i], rankText, displayValue, type);			//Creates second leaderboard
        
		for(int j = minRank; j <= maxRank; j++)
        {
            int count = j - 1;
			if(challenge.RequireAlliance)
			{
				if(count >= alliancePowerList.Count)
					break;

				Alliance alliance = alliancePowerList[count];

				GameObject goSpawn = UnityUtils.Instantiate2D(alliancePrefab.gameObject, spawnArea.gameObject);
				ComponentPanelEventRankAlliance allianceRank = goSpawn.GetComponent<ComponentPanelEventRankAlliance>();
				extendedLeaderboardInstanceList.Add(goSpawn);

				allianceRank.SetAllianceWithTag(alliance, j, alliance.Name, alliance.Tag, alliance.Points);
			}
			else
			{
				if(count >= playerPowerList.Count)
					break;

				Player player = playerPowerList[count];

				GameObject goSpawn = UnityUtils.Instantiate2D(playerPrefab.gameObject, spawnArea.gameObject);
				ComponentPanelEventRankPlayer playerRank = goSpawn.GetComponent<ComponentPanelEventRankPlayer>();

				extendedLeaderboardInstanceList.Add(goSpawn);
				
				playerRank.SetPlayerWithAlliance(player, j, player.Name, player.AllianceTag, player.Points);
			}
        }

		// Set on every call; the first-expansion path in OnEventHistoryLeaderboardButtonClick sets
		// the same state again after its loop.
		isExtendedPopulated = true;

		leaderboardButtonText.text = LanguageContext.GetScriptLanguageEntry(hideLeaderboardText);
		extendedLeaderboardActive = true;
	}
}
