/*
 * Shows one finished challenge as a collapsible row with its name, how long ago it ended, the
 * points and rank of the player or alliance, and a claim button for tier and position rewards.
 * Init stores the challenge and calls PopulatePanel. PopulatePanel fills the fixed text and then
 * calls Refresh, which works out points, rank and the claim flags from the current player's
 * contribution or, failing that, from the alliance's recorded position. Opening the row fetches
 * the rankings once, and the callback builds two rank headers with their rows under spawnArea. The
 * full leaderboard button then adds or toggles the remaining brackets, and the flags set by
 * Refresh decide which reward collections the claim click runs.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Analytics;
using MeltaTro.Data;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Activity.Panel;

/// <summary>
/// The inspector must assign every prefab and UI reference below, because Awake and the layout code
/// use them without null checks.
/// </summary>
public class ComponentPanelPastChallenge : MonoBehaviour
{
	/// <summary>
	/// Only Init sets this, and nearly every method reads it, so Init must run before Refresh, any
	/// event handler or any button click.
	/// </summary>
	private Challenge challenge;
	public Challenge Challenge
	{
		get { return this.challenge; }
	}

	public Image challengeFlag;
	/// <summary>
	/// Sprite key for the flag. PopulatePanel starts with the personal key and switches to the
	/// alliance key for alliance challenges.
	/// </summary>
	private string challengeFlagName;

	public Image challengeIcon;

	public Text eventName;
	public Text endTimeText;
	public Image pointsImage;
	public Text pointsText;
	public Image rankImage;
	public Text rankText;

	public Text leaderboardButtonText;
	public Text claimText;
	public Image dropDownImage;
	public Button claimReward;
	public Button smallLeaderboard;
    public Button fullLeaderboard;
    public Sprite inactiveButtonSprite;
    public Sprite activeButtonSprite;

	/// <summary>
	/// True when a tier or position reward can be claimed. Refresh uses it to show or hide the
	/// claim button.
	/// </summary>
	public bool canClaimReward;
	/// <summary>
	/// Selects which collections the claim click runs. Refresh sets canClaimPosition true and
	/// clears it only in the branches that do so explicitly. No code clears canClaimTier, so a true
	/// value from an earlier Refresh stays.
	/// </summary>
	private bool canClaimPosition;
	private bool canClaimTier;
	/// <summary>
	/// The alliance's rank for this challenge, found by Refresh when the player has no usable
	/// contribution. A value of 0 means it was not found. The claim click uses it to build a
	/// contribution for position rewards.
	/// </summary>
	private long alliancePosition;

    public event Action ChallengeComponentOpened;
    public event Action ChallengeComponentClosed;
    public event Action OnRewardClaimed;

	/// <summary>
	/// Whether the ranking drop-down is open. OnTopRankedPressed flips it, and it is kept out of
	/// serialization.
	/// </summary>
	[NonSerialized] public bool isSelected;

	public ComponentPanelEventRankHeader headerPrefab;
	public ComponentPanelEventRankPlayer playerPrefab;
	public ComponentPanelEventRankAlliance alliancePrefab;
	public Transform spawnArea;
	public GameObject loadingSwirlPanel;
	public GameObject rankingListHolder;
    public GameObject fullLeaderboardButtonHolder;

	/// <summary>
	/// Number of headers in the collapsed list. Header 0 is built from the first position bonus and
	/// header 1 from the second.
	/// </summary>
	private static readonly int NumHeaders = 2;
	/// <summary>
	/// Loop bound for the rows under a ranged header: indices 1 to 4, which are ranks 2 to 5.
	/// Together with the single top rank, the collapsed list shows five entries.
	/// </summary>
	private static readonly int NumPlayers = 5;
	private static readonly int NumAlliances = 5;

	private List<Player> playerPowerList;
	private List<Alliance> alliancePowerList;
    /// <summary>
    /// Headers in bracket order, as built by SetUpTopPlayers or SetUpTopAlliances. The entry at
    /// index 1 is relabelled whenever the full leaderboard is expanded or collapsed.
    /// </summary>
    private List<GameObject> headerInstanceList = new List<GameObject>();
    /// <summary>
    /// Every row and header added by the full leaderboard, so they can be hidden or shown as a
    /// group. It can hold null entries where a row index was past the end of the ranking list.
    /// </summary>
    private List<GameObject> extendedLeaderboardInstanceList = new List<GameObject>();
	/// <summary>
	/// isLeaderboardPopulated prevents a second ranking fetch. isExtendedPopulated prevents
	/// building the full leaderboard twice. extendedLeaderboardActive records whether those extra
	/// entries are currently shown.
	/// </summary>
	private bool isLeaderboardPopulated = false;
	private bool isExtendedPopulated = false;
    private bool extendedLeaderboardActive = false;
    /// <summary>
    /// Seconds after EndTime during which a claim can still be offered; 518400 / 86400 = 6 days.
    /// </summary>
    public static readonly long ExpireDuration = 518400;

    /// <summary>
    /// Keys into the script language table. Each Translate attribute holds the source text for its
    /// key.
    /// </summary>
    [Translate ("Points:")] private static readonly string eventsPointsText = "events_points";
    [Translate ("Leaderboard:")] private static readonly string leaderboardText = "leaderboard_rank";
    [Translate ("Full Leaderboard")] private static readonly string fullLeaderboardText = "full_leaderboard_text";
    [Translate("Hide Leaderboard")] private static readonly string hideLeaderboardText = "hide_leaderboard_text";
    [Translate("Claim Reward")] private static readonly string claimRewardText = "claim_reward_text";
    [Translate("Ended {0} Ago")] private static readonly string endedAgo = "ended_ago";

    /// <summary>
    /// Click listeners are added once here rather than in OnEnable, so repeated enable and disable
    /// cycles never add duplicate listeners.
    /// </summary>
    public void Awake()
    {
        this.claimReward.onClick.AddListener(OnClaimRewardButtonClick);
        this.smallLeaderboard.onClick.AddListener(OnTopRankedPressed);
        this.fullLeaderboard.onClick.AddListener(OnEventHistoryLeaderboardButtonClick);
    }

	/// <summary>
	/// Subscribes while enabled, and OnDisable removes the same handler, so each enable cycle adds
	/// one subscription. When PlayerEvents.Get returns null, the panel gets no live updates.
	/// </summary>
	public void OnEnable()
	{
		PlayerEvents pe = PlayerEvents.Get();
		if (pe!=null)
		{
			pe.ChallengeEvent += OnChallengeEvent;
		}
	}

	public void OnDisable()
	{
		PlayerEvents pe = PlayerEvents.Get();
		if (pe != null)
		{
			pe.ChallengeEvent -= OnChallengeEvent;
		}
	}

	/// <summary>
	/// Refreshes only when this panel's own challenge ends or starts calculating, so events for
	/// other challenges leave it alone. The cast assumes every ChallengeEvent carries
	/// ChallengeEventArgs.
	/// </summary>
	private void OnChallengeEvent(object sender, EventArgs e)
	{
		//If we've finished being destroyed, don't do anything in these events!
		if (this.IsDestroyed())
		{
			return;
		}
		ChallengeEventArgs args = (ChallengeEventArgs)e;

		if ((args.eventType == ChallengeEventType.ChallengeEnd) || (args.eventType == ChallengeEventType.ChallengeCalculating))
		{
			if (args.challengeUid == challenge.UniqueId)
			{
				Refresh();
			}
		}
	}

	/// <summary>
	/// The challenge is stored before PopulatePanel runs because every display step reads it.
	/// </summary>
	public void Init(Challenge challenge)
	{
		this.challenge = challenge;
		this.PopulatePanel();
	}

	/// <summary>
	/// Recomputes the points and rank text, the points tier sprite and the claim flags from the
	/// current player's data. With no current player it returns and changes nothing.
	/// </summary>
	public void Refresh()
	{
		Player currentPlayer = global::MeltaTro.Data.Player.GetCurrentPlayer();
		if (currentPlayer == null)
		{
			return;
		}
		ChallengeContrib challengeContrib = currentPlayer.GetChallengeContrib(this.challenge);

		// Cleared so that an alliance position from an earlier call cannot carry over when the
		// alliance search below finds no match.
		this.alliancePosition = 0L;
		// A processed challenge with a negative position means the player has no ranked
		// contribution, so it is handled the same as having no contribution.
		if (challengeContrib == null || (this.challenge.Processed && challengeContrib.Position < 0))
		{
			//No Contrib, but we might be in the alliance, let's see.
            this.pointsText.text = LanguageContext.GetScriptLanguageEntry(eventsPointsText) + " " + LanguageContext.GetScriptLanguageEntry("notavailabe_rank");
            this.rankText.text = LanguageContext.GetScriptLanguageEntry(leaderboardText) + " " + LanguageContext.GetScriptLanguageEntry("notavailabe_rank");
            //Check for alliance
            if (this.challenge.RequireAlliance && currentPlayer.HasAlliance())
			{
				Alliance alliance = currentPlayer.NetworkAlliance;
				// Only the first alliance entry for this challenge is used. The claim button then
				// compares that entry's position time with the challenge's end time.
				for (int i = 0;i < alliance.challengePositions.Count;i++)
				{
					ChallengePosition allChallenge = alliance.challengePositions[i];
					if (this.challenge.UniqueId == allChallenge.Challenge)
					{
						this.SetDisplayPosition(allChallenge.Points, allChallenge.Position);
						this.alliancePosition = allChallenge.Position;
						this.SetClaimButton(this.alliancePosition, allChallenge.PositionTime, this.challenge.EndTime);
						break;
					}
				}
			}
		}
		else
		{
			// With a contribution, both the display and the claim button come from it, including
			// the contribution's own EndTime.
			this.SetDisplayPosition(challengeContrib.Points, challengeContrib.Position);
			this.SetClaimButton(challengeContrib.Position, challengeContrib.PositionTime, challengeContrib.EndTime);
		}

		// end time is less than 6 days ago (e.g. will still be visible)
		if (this.challenge.EndTime + ExpireDuration > TimerManager.GetServerTimeSeconds())
		{
			if (challengeContrib != null)
			{
				if (challenge.Processed && challengeContrib.Position < 0)
				{
					canClaimReward = false;
					canClaimPosition = false;
				}
				else
				{
					// Position rewards cover ranks up to 100. ClaimedPosition prevents claiming
					// the same position reward twice.
					if (!challengeContrib.ClaimedPosition && challengeContrib.Position <= 100)
					{
						this.canClaimReward = true;
						this.canClaimPosition = true;
					}

					// Tiers are checked in order, and the loop stops at the first threshold not
					// met, so tier ends at the highest index reached. Example: thresholds 100, 500
					// and 1000 with 600 points pass indices 0 and 1 and stop at 2, giving tier 1.
					// With ClaimedTier 0, index 1 is greater than 0 and marks a tier claim.
					ChallengeBracket bracket = this.challenge.GetChallengeBracket(challengeContrib.CoreLevel);
					int totalTiers = bracket.tiers.Count;
					int tier = 0;
					for (int i = 0;i < totalTiers;i++)
					{
						if (challengeContrib.PositionPoints >= bracket.tiers[i].PointsRequired)
						{
							//Has higher tier been unclaimed?
							if (challengeContrib.ClaimedTier < i) 
							{
								this.canClaimReward = true;
								this.canClaimTier = true;	
							}
							tier = i;
						}
						else
						{
							break;
						}
					}

					// With exactly three tiers the index is raised by one before the sprite is
					// chosen, so the example above shows sprite 2 rather than 1.
					if (totalTiers == 3)
					{
						tier += 1;
					}

					this.pointsImage.sprite = ResourceManager.GetEventSpriteResource(tier);
				}
			}
			else if (challenge.RequireAlliance)
			{
				// If player joined alliance after alliance challege end, don't allow to claim rewards
				if (currentPlayer.AllianceJoinTime < challenge.EndTime)
				{
					//AllianceClaims
					if (this.alliancePosition > 0 && this.alliancePosition <= 100)
					{
						this.canClaimReward = true;
						this.canClaimPosition = true;
					}
				}
				else
				{
					canClaimReward = false;
					canClaimPosition = false;
				}
			}
		}

        // Visibility follows canClaimReward. Whether the button responds to clicks was set
        // separately by SetClaimButton.
        if (this.canClaimReward)
        {
            this.claimReward.gameObject.SetActive(true);
        }
        else
        {
            this.claimReward.gameObject.SetActive(false);
        }
    }

	public Challenge GetChallenge()
	{
		return challenge;
	}

	/// <summary>
	/// Reports the Button component's enabled flag, which SetClaimButton toggles. It does not
	/// report whether the button's game object is active.
	/// </summary>
	public bool IsClaimButtonEnabled()
	{
		if(claimReward.enabled)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Fills the parts that stay fixed once the challenge has ended, then calls Refresh. The full
	/// leaderboard button stays non-interactable until the rankings arrive.
	/// </summary>
	private void PopulatePanel()
	{
        challengeFlagName = "challenge_flag_personal";
        this.fullLeaderboard.interactable = false;
		this.eventName.text = LanguageContext.GetServerLanguageEntry(this.challenge.Name);
		
		if (challenge.RequireAlliance)
		{
            // The text is the coloured challenge type, a bullet, then the localized ended-ago
            // pattern with the elapsed time from GetPastEventEndTime inserted in bold.
            this.endTimeText.text = "<color=#50D8FFFF>" + LanguageContext.GetScriptLanguageEntry("alliance") + "</color> " + '\u2022' + " " + string.Format(LanguageContext.GetScriptLanguageEntry(endedAgo), "<color=#9AD5FEFF><b>" + GetPastEventEndTime() + "</b></color>");
            challengeFlagName = "challenge_flag_alliance";
		}
		else
		{
            this.endTimeText.text = "<color=#FFAC4BFF>" + LanguageContext.GetScriptLanguageEntry("personal") + "</color> " + '\u2022' + " " + string.Format(LanguageContext.GetScriptLanguageEntry(endedAgo), "<color=#9AD5FEFF><b>" + GetPastEventEndTime() + "</b></color>");
		}

		ChallengeType type = EnumUtils.GetChallengeType(challenge.Subtype);

        this.challengeFlag.sprite = ResourceManager.GetChallengeIconSpriteResource(challengeFlagName);
        this.challengeIcon.sprite = SpriteUtils.GetSprite(type);

        this.Refresh();
	}

	/// <summary>
	/// Rank colour bands are 1, 2 to 10, 11 to 25, 26 to 50 and 51 to 100. Any other position,
	/// including 0 and negative values, hides the rank image. Nothing in this method shows it
	/// again, so it stays hidden on later calls.
	/// </summary>
	public void SetDisplayPosition(long points, long position)
	{
        this.pointsText.text = LanguageContext.GetScriptLanguageEntry(eventsPointsText) + " <color=#9AD5FEFF><b>" + TextUtils.DisplayShortenedValue(points) + "</b></color>";

		if (position == 1)
		{
			rankImage.color = TextUtils.Rank1Color;
		}
		else if (position >= 2 && position <= 10)
		{
            rankImage.color = TextUtils.Rank210Color;
		}
		else if (position >= 11 && position <= 25)
		{
            rankImage.color = TextUtils.Rank1125Color;
		}
		else if (position >= 26 && position <= 50)
		{
            rankImage.color = TextUtils.Rank2650Color;
		}
		else if (position >= 51 && position <= 100)
		{
            rankImage.color = TextUtils.Rank51100Color;
		}
		else 
		{
            this.rankImage.gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// A position of 0 or below, or a position recorded before endTime, shows the calculating
    /// state. Example: positionTime 1000 with endTime 1200 shows "calculating" and a dash for the
    /// rank. positionTime 1300 enables the button and shows the formatted rank.
    /// </summary>
    public void SetClaimButton(long position, long positionTime, long endTime)
    {
        if (position <= 0 || positionTime < endTime)
        {
            this.claimReward.enabled = false;
            claimReward.GetComponent<Image>().sprite = inactiveButtonSprite;
            claimText.text = LanguageContext.GetScriptLanguageEntry("calculating_text");
            rankText.text = LanguageContext.GetScriptLanguageEntry(leaderboardText) + " <color=#9AD5FEFF><b> - </b></color>";

        }
        else
        {
            claimReward.GetComponent<Image>().sprite = activeButtonSprite;
            this.claimReward.enabled = true;
            claimText.text = LanguageContext.GetScriptLanguageEntry(claimRewardText);
            rankText.text = LanguageContext.GetScriptLanguageEntry(leaderboardText) + " <color=#9AD5FEFF><b>" + CostUtils.LargeValueFormat(position) + "</b></color>";
        }
    }

	/// <summary>
	/// Ranking callback. It stores the list that matches the challenge type, builds the two
	/// collapsed headers with their rows, then enables the full leaderboard button. Args of any
	/// other type are ignored.
	/// </summary>
	private void OnEventTopListAvailable(object sender, EventArgs e)
	{
		LeaderboardEventArgs args = e as LeaderboardEventArgs;
		if (args != null)
		{
			// Unity's overloaded null check is true once this component has been destroyed, even
			// though the handler is still being called.
			if (this == null)
			{
				//We've been destroyed, so return;
                return;
			}
			DisableSpinner();

            if (challenge.RequireAlliance)
            {
                this.alliancePowerList = args.Alliance;

                for (int i = 0; i < NumHeaders; i++)
                {
                    SetUpTopAlliances(challenge, i);
                }

                this.fullLeaderboard.interactable = true;
                this.isLeaderboardPopulated = true;
            }
            else
            {
                this.playerPowerList = args.Players;

                for (int i = 0; i < NumHeaders; i++)
                {
                    SetUpTopPlayers(challenge, i);
                }

                this.fullLeaderboard.interactable = true;
                this.isLeaderboardPopulated = true;
            }
			
		}
	}

    /// <summary>
    /// Creates one player row for list index i, displayed as rank i + 1. When i is past the end of
    /// the list it creates nothing and returns null.
    /// </summary>
    private GameObject SpawnPlayers(Challenge challenge, int i, bool showBackground)
    {
        if (i >= this.playerPowerList.Count)
        {
            return null;
        }
        GameObject instance = UnityUtils.Instantiate2D(this.playerPrefab.gameObject, this.spawnArea.gameObject);

        ComponentPanelEventRankPlayer comp = instance.GetComponent<ComponentPanelEventRankPlayer>();
        Player p = this.playerPowerList[i];

        comp.SetPlayerWithAlliance(p, i + 1, p.Name, p.AllianceTag, p.Points, showBackground);
        return instance;
    }

    /// <summary>
    /// Alliance version of SpawnPlayers: index i is displayed as rank i + 1, and an index past the
    /// end returns null.
    /// </summary>
    private GameObject SpawnAlliance(Challenge challenge, int i, bool showBackground)
    {
        if (i >= this.alliancePowerList.Count)
        {
            return null;
        }

        GameObject instance = UnityUtils.Instantiate2D(this.alliancePrefab.gameObject, this.spawnArea.gameObject);

        ComponentPanelEventRankAlliance comp = instance.GetComponent<ComponentPanelEventRankAlliance>();
        Alliance p = this.alliancePowerList[i];

        comp.SetAllianceWithTag(p, i + 1, p.Name, p.Tag, p.Points, showBackground);
        return instance;
    }
    /// <summary>
    /// Builds header i and its rows. Example with bonuses for rank 1 and ranks 2 to 10: i = 0 gives
    /// "rank 1" and the row at index 0. i = 1 shortens 10 to 5 and spawns indices 1 to 4, labelled
    /// "rank 2 - 5". A single-rank header spawns the row at index i, so it matches rank minPos only
    /// when header i covers rank i + 1.
    /// </summary>
    private void SetUpTopPlayers(Challenge challenge, int i)
	{
		if (i > playerPowerList.Count)
			return;

        GameObject instance = UnityUtils.Instantiate2D(this.headerPrefab.gameObject, this.spawnArea.gameObject);
        headerInstanceList.Add(instance);

		ChallengePositionBonus positionBonus = challenge.positionBonuses[i];
		int minPos = positionBonus.MinPosition;
		int maxPos = positionBonus.MaxPosition;

		// In the collapsed view, a bracket ending at 10 is labelled as ending at 5. Expanding the
		// leaderboard restores the real end.
		if (maxPos == 10)
		{
			maxPos = 5;
		}

		bool showBackground = false;
        string rankString;
		if (minPos == maxPos)
		{
            rankString = LanguageContext.GetScriptLanguageEntry("rank_text") + " " + minPos;
            SpawnPlayers(challenge, i, false);
        }
		else
		{
            rankString = LanguageContext.GetScriptLanguageEntry("rank_text") + " " + minPos + " - " + maxPos;
			for (int j = 1; j < NumPlayers; j++)
			{
				SpawnPlayers(challenge, j, showBackground);
				showBackground = !showBackground;
			}
        }

		SetRankHeader(instance, positionBonus, i, rankString);
	}

	/// <summary>
	/// Alliance version of SetUpTopPlayers, with the same header labels and row layout.
	/// </summary>
	private void SetUpTopAlliances(Challenge challenge, int i)
	{
		if(i > alliancePowerList.Count)
			return;

        GameObject instance = UnityUtils.Instantiate2D(this.headerPrefab.gameObject, this.spawnArea.gameObject);
        headerInstanceList.Add(instance);

		ChallengePositionBonus positionBonus = challenge.positionBonuses[i];
		int minPos = positionBonus.MinPosition;
		int maxPos = positionBonus.MaxPosition;

		if (maxPos == 10)
		{
			maxPos = 5;
		}

		bool showBackground = false;
        string rankString;
        if (minPos == maxPos)
		{
            rankString = LanguageContext.GetScriptLanguageEntry("rank_text") + " " + minPos;
            SpawnAlliance(challenge, i, false);
        }
		else
		{
            rankString = LanguageContext.GetScriptLanguageEntry("rank_text") + " " + minPos + " - " + maxPos;
			for (int j = 1; j < NumAlliances; j++)
			{
				SpawnAlliance(challenge, j, showBackground);
				showBackground = !showBackground;
			}
        }

		SetRankHeader(instance, positionBonus, i, rankString);
	}

	/// <summary>
	/// Fills a rank header with the bracket's first currency reward, or its first unit reward when it pays no currency.
	/// </summary>
	private void SetRankHeader(GameObject instance, ChallengePositionBonus positionBonus, int i, string rankString)
	{
		if (positionBonus.Reward == null)
		{
			LogUtils.LogError("Can't find reward for header - " + i);
			return;
		}

		// A null reward or a null currency list logs an error and leaves the header unset. An
		// empty currency list falls back to units, and an empty unit list leaves the header unset
		// without logging.
		List<Currency> currencyList = positionBonus.Reward.GetCurrencies();
		if (currencyList == null)
		{
			LogUtils.LogError("Can't find currency for header - " + i);
			return;
		}

		//Only the first currency should display at the rank header, as it is the reward item.
		ComponentPanelEventRankHeader comp = instance.GetComponent<ComponentPanelEventRankHeader>();
		if (currencyList.Count > 0)
		{
			Currency currency = currencyList[0];

			long amount = currency.Quantity;
			CurrencyType type = EnumUtils.GetCurrencyType(currency.Subtype);

            // The header colour is chosen by bracket index i, not by rank.
            comp.SetRank(TextUtils.SafeGetRankColour(i), rankString, amount, type);
        }
		else
		{
			List<Unit> unitList = positionBonus.Reward.GetUnits();
			if(unitList == null)
			{
				LogUtils.LogError("Can't find units for header - " + i);
				return;
			}
			
			if(unitList.Count > 0)
			{
				Unit unit = unitList[0];

				long amount = unit.Quantity;
				string type = unit.Subtype;

                comp.SetRank(TextUtils.SafeGetRankColour(i), rankString, amount, type);
            }
		}
	}

    /// <summary>
    /// Reports the time since the end in the largest unit that fits: minutes under an hour, hours
    /// under a day, days under a week, otherwise whole weeks. Example: 3 h 20 min gives "03" with
    /// the hours suffix. 10 days gives "1" with the week suffix, because 10 / 7 = 1.
    /// </summary>
    private string GetPastEventEndTime()
	{
		long secondsSinceEnd = TimerManager.GetServerTimeSeconds() - this.challenge.EndTime;
		TimeSpan timeSpan = TimeSpan.FromSeconds(secondsSinceEnd);
		string timeString = string.Empty;

		if (timeSpan.Days == 0 && timeSpan.Hours == 0)
		{
			string minutesText = LanguageContext.GetScriptLanguageEntry("minutes_short");
			timeString = string.Format("{0:D2}" + minutesText, timeSpan.Minutes);
		}
		else if (timeSpan.Days == 0)
		{
			string hoursText = LanguageContext.GetScriptLanguageEntry("hours_short");
			timeString = string.Format("{0:D2}" + hoursText, timeSpan.Hours);
		}
        else if (timeSpan.Days < 7)
        {
			string daysText = LanguageContext.GetScriptLanguageEntry("days_short");
			timeString = string.Format("{0}" + daysText, timeSpan.Days);
		}
        else
        {
			string weekText = LanguageContext.GetScriptLanguageEntry("short_week");
			int totalDays = timeSpan.Days / 7;

			timeString = string.Format("{0}" + weekText, totalDays);
		}

		return timeString;
	}

	/// <summary>
	/// Runs the tier collection and then the position collection, each only when Refresh flagged
	/// it, and applies rewards only when that task's Execute returns true. It then opens the reward
	/// panel and hides the claim button.
	/// </summary>
	private void OnClaimRewardButtonClick()
	{
		List<Currency> claimedCurrencies = new List<Currency>();
		List<Item> claimedItems = new List<global::MeltaTro.Data.Item>();
		List<Cache> claimedCaches = new List<global::MeltaTro.Data.Cache>();

        Player player = global::MeltaTro.Data.Player.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }
        ChallengeContrib contrib = player.GetChallengeContrib(this.challenge);

        // Refresh sets canClaimTier only when a contribution exists, and this block reads contrib
        // on that basis.
        if (this.canClaimTier)
        {
            ChallengeCollectRewardsTask challengeCollectTask = new ChallengeCollectRewardsTask(this.challenge.UniqueId, this.challenge, ChallengeCollectRewardsTask.collectType.tiers);

            if (challengeCollectTask.Execute())
            {
                ChallengeBracket bracket = challenge.GetChallengeBracket(contrib.CoreLevel);
                int totalTiers = bracket.tiers.Count;

                // Every reached and unclaimed tier is marked claimed in ascending order, so
                // ClaimedTier ends at the highest one. The currencies, items and caches of all
                // those tiers are gathered into one set of lists.
                for (int i = 0; i < totalTiers; i++)
                {
                    ChallengeTier tier = bracket.tiers[i];
                    if (contrib.PositionPoints >= tier.PointsRequired
                        && contrib.ClaimedTier < i)
                    {
                        //Award this tier!!
                        contrib.ClaimedTier = i;

                        if(tier.Reward.GetCurrencies() != null)
                        {
                            claimedCurrencies.AddRange(tier.Reward.GetCurrencies());
                        }
                        if(tier.Reward.GetItems() != null)
                        {
                            claimedItems.AddRange(tier.Reward.GetItems());
                        }
                        if(tier.Reward.GetCaches() != null)
                        {
                            claimedCaches.AddRange(tier.Reward.GetCaches());
                        }

                        // One counter is incremented per claimed tier, keyed by that tier's
                        // subtype.
                        player.AdjustCounter("challenge_earn_" + tier.Subtype + "_tier", 1);
                    }
                }
				// Sent once after the loop, with the final ClaimedTier.
				AnalyticsEventsManager.Get().SendEventCollect((int)challenge.PointSource, contrib.ClaimedTier);
            }
        }

        Currency currency = null;
        List<Unit> unitList = new List<global::MeltaTro.Data.Unit>();
        if (this.canClaimPosition)
        {
            // An alliance claimant with no personal contribution gets one built from
            // alliancePosition and the current server time. It is added to the player's list so
            // the bonus lookup below has a position to match.
            if (contrib == null)
            {
                contrib = ChallengeContrib.Create(player, challenge);
                contrib.Position = (int)alliancePosition;
                contrib.PositionTime = TimerManager.GetServerTimeSeconds();

                player.challengeContrib.Add(contrib);
            }

            ChallengeCollectRewardsTask challengeCollectTask = new ChallengeCollectRewardsTask(this.challenge.UniqueId, this.challenge, ChallengeCollectRewardsTask.collectType.position);
            if (challengeCollectTask.Execute())
            {
                int totalPositions = challenge.positionBonuses.Count;
                // Every bonus whose range contains the position is applied. If ranges overlap, a
                // later bonus replaces the currency and unit list of an earlier one.
                for (int i = 0; i < totalPositions; i++)
                {
                    ChallengePositionBonus positionBonus = challenge.positionBonuses[i];
                    if (contrib.Position >= positionBonus.MinPosition
                        && contrib.Position <= positionBonus.MaxPosition)
                    {
                        if (positionBonus.Reward.GetCurrencies() != null && positionBonus.Reward.GetCurrencies().Count > 0)
                        {
                            // Only the bonus's first currency is passed to the panel.
                            currency = positionBonus.Reward.GetCurrencies()[0];
                        }
                        if (positionBonus.Reward.GetUnits() != null && positionBonus.Reward.GetUnits().Count > 0)
                        {
                            unitList = positionBonus.Reward.GetUnits();
                        }
                        contrib.ClaimedPosition = true;
                    }
                }
            }
        }

        UIController uiCtrl = UIController.GetUIController();

        // The panel receives either the position currency or, when there is none, the unit list,
        // which is empty if the position reward gave nothing.
        if (currency != null)
        {
            uiCtrl.mainHudPanel.challengeRewardPanel.InitChallengeRewardPanel(
                challenge,
                contrib,
                claimedCurrencies,
                claimedItems,
                claimedCaches,
                currency);
        }
        else
        {
            uiCtrl.mainHudPanel.challengeRewardPanel.InitChallengeRewardPanel(
                challenge,
                contrib,
                claimedCurrencies,
                claimedItems,
                claimedCaches,
                null,
                unitList);
        }

        ActivityManager.Show(uiCtrl.mainHudPanel.challengeRewardPanel);

        // Hidden immediately. The next Refresh decides its visibility again from the flags.
        this.claimReward.gameObject.SetActive(false);

        // Listeners are notified after the reward panel has been shown.
        if (OnRewardClaimed != null)
        {
            OnRewardClaimed();
        }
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
	/// Shows or hides every extended entry, then rewrites header 1's range. An overrideValue of 0
	/// keeps the bracket's real maximum, and any other value replaces it. It finally sets the
	/// button label and records the new state.
	/// </summary>
	private void UpdateButtonState(bool state, int overrideValue, string textString)
	{
		if (extendedLeaderboardInstanceList != null)
		{
			for (int i = 0; i < extendedLeaderboardInstanceList.Count; i++)
			{
				var instance = extendedLeaderboardInstanceList[i];
				if (instance != null)
				{
					instance.SetActive(state);
				}
			}
		}

		int headerIndex = 1;
		ChallengePositionBonus positionBonus = challenge.positionBonuses[headerIndex];
		int minPos = positionBonus.MinPosition;
		int maxPos = 0;

		if (overrideValue != 0)
		{
			maxPos = overrideValue;
		}
		else
		{
			maxPos = positionBonus.MaxPosition;
		}

		string rankString = LanguageContext.GetScriptLanguageEntry("rank_text") + " " + minPos + " - " + maxPos;
		headerInstanceList[1].GetComponent<ComponentPanelEventRankHeader>().SetText(rankString);

		leaderboardButtonText.text = LanguageContext.GetScriptLanguageEntry(textString);
		extendedLeaderboardActive = state;
	}

	/// <summary>
	/// Handles three cases. When expanded, it collapses so header 1 reads up to 5. When built but
	/// hidden, it shows the entries again. Otherwise it builds the extended entries, which happens
	/// only once.
	/// </summary>
	private void OnEventHistoryLeaderboardButtonClick()
	{
		if (extendedLeaderboardActive)
        {
			UpdateButtonState(false, 5, fullLeaderboardText);
			return;
        }

        if (!extendedLeaderboardActive && isExtendedPopulated)
		{
			UpdateButtonState(true, 0, hideLeaderboardText);
			return;
        }
        
        int headerIndex = 1;
		ChallengePositionBonus positionBonus = challenge.positionBonuses[headerIndex];
		int minPos = positionBonus.MinPosition;
		int maxPos = positionBonus.MaxPosition;

		List<Currency> currencyList = positionBonus.Reward.GetCurrencies();
		List<Unit> unitList = positionBonus.Reward.GetUnits();

		// Both collapsed headers must exist, because header 1 is reused to show the full range of
		// its bracket.
		if (headerInstanceList == null || headerInstanceList.Count < 2)
		{
			LogUtils.LogWarning("Not setting header display list because header prefab list contains less than 2 entries!");
			return;
		}

		Color color = TextUtils.SafeGetRankColour(headerIndex);
		string rankString = LanguageContext.GetScriptLanguageEntry("rank_text") + " " + minPos + " - " + maxPos;
		ComponentPanelEventRankHeader rankHeader = headerInstanceList[1].GetComponent<ComponentPanelEventRankHeader>();

		if (currencyList != null && currencyList.Count != 0)
		{
			Currency currency = currencyList[0];

			long amount = currency.Quantity;
			CurrencyType type = EnumUtils.GetCurrencyType(currency.Subtype);

			rankHeader.SetRank(color, rankString, amount, type);
		}
		else if (unitList != null && unitList.Count != 0)
		{
			Unit unit = unitList[0];

			long amount = unit.Quantity;
			string type = unit.Subtype;

			rankHeader.SetRank(color, rankString, amount, type);
		}

		bool showBackground = false;
		// Rows at indices 0 to 4 already exist from the collapsed view. Example: bracket 2 to 10
		// spawns indices 5 to 9, which are ranks 6 to 10. Any index past the ranking list adds a
		// null entry.
		int startLocation = 5;

		for (int i = startLocation; i < maxPos; i++)
		{
			if (challenge.RequireAlliance)
			{
				extendedLeaderboardInstanceList.Add(SpawnAlliance(challenge, i, showBackground));
				showBackground = !showBackground;
			}
			else
			{
				extendedLeaderboardInstanceList.Add(SpawnPlayers(challenge, i, showBackground));
				showBackground = !showBackground;
			}
		}

		// headerIndex for reward bracket is curretly hardcoded as 2, but might be updated later.
		for (int i = 2; i < challenge.positionBonuses.Count; i++)
		{
			// Each bracket after the second gets its own header and rows, appended after the
			// second bracket's extra rows.
			PopulateExpandedLeaderboard(challenge, i);
		}
	}

	/// <summary>
	/// Appends a header for bonus headerIndex, sets its reward, and adds its rows. The header joins
	/// the extended list even when the reward is missing, so it toggles with the rest. Each
	/// successful call marks the view as built and shown with the hide label, so one finished call
	/// is enough.
	/// </summary>
	private void PopulateExpandedLeaderboard(Challenge challenge, int headerIndex)
	{
        GameObject rankHeader = UnityUtils.Instantiate2D(this.headerPrefab.gameObject, this.spawnArea.gameObject);
        this.extendedLeaderboardInstanceList.Add(rankHeader);

		ChallengePositionBonus positionBonus = challenge.positionBonuses[headerIndex];

		if (positionBonus.Reward == null)
		{
			LogUtils.LogError("Can't find reward for header [headerIndex=" + headerIndex + "]");
			return;
		}

		List<Currency> currencyList = positionBonus.Reward.GetCurrencies();
		List<Unit> unitList = positionBonus.Reward.GetUnits();

		if (currencyList != null && currencyList.Count > 0)
		{
			SetHeaderRankCurrency(currencyList, rankHeader, positionBonus, headerIndex);
        }
		else if (unitList != null && unitList.Count != 0)
		{
			SetHeaderRankUnit(unitList, rankHeader, positionBonus, headerIndex);
		}
		else
		{
			LogUtils.LogError("Can't find valid reward for header [headerIndex=" + headerIndex + "] + no currencys or units");
		}

		SpawnComponentsForLeaderboardBracket(positionBonus);

		this.isExtendedPopulated = true;

        this.leaderboardButtonText.text = LanguageContext.GetScriptLanguageEntry(hideLeaderboardText);
        this.extendedLeaderboardActive = true;
    }

	/// <summary>
	/// Labels the header with the bracket's full min to max range and the amount and type of its
	/// first currency.
	/// </summary>
	private void SetHeaderRankCurrency(List<Currency> rewardList, GameObject rankHeader, ChallengePositionBonus positionBonus, int headerIndex)
	{
		Currency currency = rewardList[0];

		long amount = currency.Quantity;
		CurrencyType type = EnumUtils.GetCurrencyType(currency.Subtype);
		
		string rankString = LanguageContext.GetScriptLanguageEntry("rank_text") + " " + positionBonus.MinPosition + " - " + positionBonus.MaxPosition;
		ComponentPanelEventRankHeader rankHeaderComp = rankHeader.GetComponent<ComponentPanelEventRankHeader>();
		
		rankHeaderComp.SetRank(TextUtils.SafeGetRankColour(headerIndex), rankString, amount, type);
	}
	
	/// <summary>
	/// Unit version of SetHeaderRankCurrency: full range label, plus the first unit's quantity and
	/// subtype.
	/// </summary>
	private void SetHeaderRankUnit(List<Unit> unitList, GameObject rankHeader, ChallengePositionBonus positionBonus, int headerIndex)
	{
		Unit unit = unitList[0];
		
		long amount = unit.Quantity;
		
		string rankString = LanguageContext.GetScriptLanguageEntry("rank_text") + " " + positionBonus.MinPosition + " - " + positionBonus.MaxPosition;
		ComponentPanelEventRankHeader rankHeaderComp = rankHeader.GetComponent<ComponentPanelEventRankHeader>();
		
		rankHeaderComp.SetRank(TextUtils.SafeGetRankColour(headerIndex), rankString, amount, unit.Subtype);
    }

	/// <summary>
	/// Positions are 1-based, so position i reads list index i - 1. The loop stops at the first
	/// position past the end of the ranking list, so a short list yields fewer rows. Example:
	/// bracket 11 to 25 with 18 entries spawns ranks 11 to 18.
	/// </summary>
	private void SpawnComponentsForLeaderboardBracket(ChallengePositionBonus positionBonus)
	{
		int minPos = positionBonus.MinPosition;
		int maxPos = positionBonus.MaxPosition;

		bool showBackground = false;

		for (int i = minPos; i <= maxPos; i++)
		{
			int playerIndex = i - 1;

			if (challenge.RequireAlliance)
			{
				if (playerIndex >= alliancePowerList.Count)
					break;

				Alliance teamLeader = alliancePowerList[playerIndex];

				GameObject instance = UnityUtils.Instantiate2D(this.alliancePrefab.gameObject, this.spawnArea.gameObject);
				ComponentPanelEventRankAlliance comp = instance.GetComponent<ComponentPanelEventRankAlliance>();

				extendedLeaderboardInstanceList.Add(instance);
				comp.SetAllianceWithTag(teamLeader, i, teamLeader.Name, teamLeader.Tag, teamLeader.Points, showBackground);

				showBackground = !showBackground;
			}
			else
			{
				if (playerIndex >= playerPowerList.Count)
					break;

				Player player = playerPowerList[playerIndex];

				GameObject instance = UnityUtils.Instantiate2D(this.playerPrefab.gameObject, this.spawnArea.gameObject);
				ComponentPanelEventRankPlayer comp = instance.GetComponent<ComponentPanelEventRankPlayer>();

				extendedLeaderboardInstanceList.Add(instance);
				comp.SetPlayerWithAlliance(player, i, player.Name, player.AllianceTag, player.Points, showBackground);

				showBackground = !showBackground;
			}
		}
	}

    /// <summary>
    /// Toggles the drop-down. Opening sets the arrow to 0 degrees, shows the list and requests the
    /// rankings. Closing sets it to 90 degrees. Listeners are notified in both cases.
    /// </summary>
    private void OnTopRankedPressed()
    {
        if(!this.rankingListHolder.activeInHierarchy)
        {
            this.dropDownImage.GetComponent<RectTransform>().eulerAngles = new Vector3(0f, 0f, 0f);

            this.rankingListHolder.SetActive(true);
            ShowSmallLeaderboard();
            this.fullLeaderboardButtonHolder.SetActive(true);

            this.isSelected = true;
			if(ChallengeComponentOpened != null)
			{
				ChallengeComponentOpened.Invoke();
			}
        }
        else
        {
            this.dropDownImage.GetComponent<RectTransform>().eulerAngles = new Vector3(0f, 0f, 90f);

            this.rankingListHolder.SetActive(false);
            this.fullLeaderboardButtonHolder.SetActive(false);

            this.isSelected = false;
			if(ChallengeComponentClosed != null)
			{
				ChallengeComponentClosed.Invoke();
			}
        }
    }

	/// <summary>
	/// Requests the rankings at most once per panel. The spinner is shown and the handler attached
	/// only when Execute returns true. OnEventTopListAvailable later hides the spinner and marks
	/// the list as populated.
	/// </summary>
	public void ShowSmallLeaderboard()
	{
		if (this.isLeaderboardPopulated == true)
			return;

		ChallengeFetchRankingTask task = new ChallengeFetchRankingTask(challenge, challenge.UniqueId);
		if (task.Execute())
		{
			EnableSpinner();
			task.EventTopListAvailable += OnEventTopListAvailable;
		}
	}
}
