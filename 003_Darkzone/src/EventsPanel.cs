/*
 * Drives the events screen, which has three tabs: active, upcoming and past. Each tab is built
 * from the current player's NetworkChallenges lists. Init runs on every enable and when the
 * current-event tab is pressed; the other tab handlers hide panels, rebuild rows and record
 * currentTab. Two once-per-second loops run: UpdatePanel counts down the active challenge and
 * UpdateFuture the upcoming one. Each loop stops itself when its time runs out and calls
 * ChallengeCheck, which requests a data reload and subscribes a one-shot handler that rebuilds
 * whichever tab currentTab names. Spawned tier rows and history rows are kept in lists so each
 * rebuild can destroy the previous ones first.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity.Panel;
using MeltaTro.Data;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI.Panels;

public class EventsPanel : Panel {
	public Button nextEventButton, currentEventButton;
	public Button eventHistoryButton;

	/// <summary>
	/// Each tab has a background, dots and glow image that SetCurrentActive, SetNextActive and
	/// SetHistoryActive switch together.
	/// </summary>
	public Image currentEventButtonBG, currentEventButtonDots, currentEventButtonGlow;
	public Image nextEventButtonBG, nextEventButtonDots, nextEventButtonGlow;
	public Image historyEventButtonBG, historyEventButtonDots, historyEventButtonGlow;

	public GameObject eventHistoryPanel, leaderBoardPanel, tierPrizesPanel, infoPanel;
	public GameObject noEventPanel, noUpcomingEventPanel, upcomingEventPanel;

	public GameObject futureTierPrizesPanel, futureLeaderboardPrizesPanel;

	public GameObject eventHistoryComponentPanel;
	public GameObject eventTierPanel;
	public Transform eventTierTransform, futureEventTierTransform;

	public Text eventName, endTimer, yourPoints, eventDescription;
	public Slider currentEventProgressSlider;
	public Text[] tierRequirements;

	public Text futureEventName, futureStartTimer, futureEventDescription;

	public Text noEventStartingInfoText;

	public Text previousEventText, previousEventInformation;
	public GameObject previousEventSpinner;

	public Text nextEventText, nextEventInformation;

	public Image currentEventSprite;

	/// <summary>
	/// Tier reward rows spawned by PopulateTierRewardPanel under either the active or the upcoming
	/// tier transform. ClearRewardList destroys them all, so a rebuild has to clear before spawning
	/// again or rows would pile up.
	/// </summary>
	private List<GameObject> spawnedRewardPrefabList = new List<GameObject>();
	/// <summary>
	/// History rows spawned under eventHistoryPanel. The challenge id of the first row is compared
	/// with the first past challenge to decide whether the rows are stale.
	/// </summary>
	private List<GameObject> pastEventList = new List<GameObject>();

	/// <summary>
	/// Each string field is a key passed to LanguageContext.GetScriptLanguageEntry; the attribute
	/// beside it carries the matching default text.
	/// </summary>
	[Translate("Ending : ", false)]
	private static readonly string endingInText = "event_ending_in";
	[Translate("Your Score : ", false)]
	private static readonly string yourScoreText = "event_your_score";

	[Translate("Event History", false)]
	private static readonly string eventHistoryText = "event_history";
	[Translate("Next Event!", false)]
	private static readonly string eventNextText = "next_event";
	[Translate("Event Starts :", false)]
	private static readonly string startsInText = "starts_in";
	[Translate("Announced Soon!", false)]
	private static readonly string announcedSoonText = "announced_soon";

	/// <summary>
	/// The localized text is used as a format string whose {0} receives rewardCount in
	/// UpdateRewardCount.
	/// </summary>
	[Translate("{0} Rewards to Collect!", false)]
	private static readonly string rewardsToCollectText = "rewards_to_collect";

	/// <summary>
	/// UpdatePanel reads currentChallenge every second and UpdateFuture reads futureChallenge; both
	/// stay set between tab switches.
	/// </summary>
	private Challenge currentChallenge, futureChallenge;
	/// <summary>
	/// Points at whichever leaderboard component PopulateLeaderboardPanel last filled, active or
	/// upcoming, so the ClearList calls elsewhere clear that one.
	/// </summary>
	private EventLeaderboardPanel eventLeaderboardPanel;

	/// <summary>
	/// Number of past challenges with something still to claim; set by CalculateRewardCount and
	/// lowered by RewardClaimed.
	/// </summary>
	private int rewardCount;

	public enum EventPanelTab {
		Past,
		Active,
		Future
	}
	/// <summary>
	/// Tab shown last; OnHandleFutureEventStateChange reads it to decide what to rebuild after a
	/// reload.
	/// </summary>
	private EventPanelTab currentTab;

	public RankingPlayerProfileMenu playerProfile;

	/// <summary>
	/// Listeners are added in Awake, which Unity runs once per component, so enabling the panel
	/// repeatedly does not stack duplicate click handlers.
	/// </summary>
	public void Awake() {
		nextEventButton.onClick.AddListener (delegate {
			OnNextEventButtonClick();
		});
	
		currentEventButton.onClick.AddListener (delegate {
			OnCurrentEventButtonClick();
		});

		eventHistoryButton.onClick.AddListener(delegate {
			OnEventHistoryButtonClick();
		});
	}
	
	private void OnEnable() {
		Init();
	}

	/// <summary>
	/// Resets the screen to the active tab. It hides the upcoming and history views, highlights the
	/// current-event button, and destroys old tier rows and leaderboard entries. It then fills the
	/// header and body from the player's challenge lists.
	/// </summary>
	private void Init() {
		eventHistoryPanel.SetActive (false);
		noUpcomingEventPanel.SetActive (false);
		upcomingEventPanel.SetActive (false);
		leaderBoardPanel.SetActive (false);
		futureTierPrizesPanel.SetActive (false);
		futureLeaderboardPrizesPanel.SetActive (false);

		tierPrizesPanel.SetActive (true);
		infoPanel.SetActive (true);

		SetCurrentActive (true);
		SetNextActive (false);
		SetHistoryActive (false);

		eventHistoryButton.interactable = true;

		ClearRewardList ();
		if (eventLeaderboardPanel != null) {
			eventLeaderboardPanel.ClearList ();
		}

		Player player = Player.GetCurrentPlayer();
		PlayerChallenges playerChallenge = player.NetworkChallenges;

		List<Challenge> currentChallengeList = playerChallenge.activeChallenges;
		List<Challenge> pastChallengeList = playerChallenge.pastChallenges;
		List<Challenge> futureChallengeList = playerChallenge.futureChallenges;

		// The header is filled whatever the body shows; passing true lets it start UpdateFuture
		// when an upcoming challenge exists.
		PopulateHeader(pastChallengeList, futureChallengeList, true);

		// Exactly one active challenge fills the body; none switches to the no-event view; more
		// than one only logs and leaves the body as reset above.
		if (currentChallengeList.Count == 1) {
			PopulateChallengePanel (currentChallengeList [0]);
			PopulateTierRewardPanel (currentChallengeList [0], eventTierTransform);
			if (futureChallengeList != null && futureChallengeList.Count > 0) {
				// Kept so UpdateFuture can go on counting down to the next challenge while the
				// active one is shown.
				futureChallenge = futureChallengeList[0];
			}
		} else if (currentChallengeList.Count == 0) {
			if (futureChallengeList != null && futureChallengeList.Count > 0) {
				PopulateNoEventPanel(futureChallengeList[0]);
			} else {
				// With neither an active nor an upcoming challenge, ChallengeCheck requests fresh
				// data so the view can rebuild once the reload event arrives.
				PopulateNoEventPanel(null);
				ChallengeCheck();
			}
		} else {
			LogUtils.Log("Multiple Active Challenges Detected!");
		}
			
		currentTab = EventPanelTab.Active;
		// Any active challenge opens on the leaderboard view, which hides the tier prizes panel
		// that was shown above.
		if (currentChallengeList != null && currentChallengeList.Count > 0) {
			OnLeaderboardButtonClick ();
		}

		// IsInvoking keeps a second repeating timer from starting when Init runs again from the
		// tab button.
		if (!IsInvoking("UpdatePanel")) {
			InvokeRepeating ("UpdatePanel", 0.0f,1.0f);
		}
	}

	/// <summary>
	/// invokeUpdate is false when called from the reload handler, which decides on its own whether
	/// UpdateFuture runs.
	/// </summary>
	private void PopulateHeader(List<Challenge> pastChallengeList, List<Challenge> futureChallengeList, bool invokeUpdate) {
		if (pastChallengeList != null && pastChallengeList.Count > 0) {
			PopulatePreviousEventText(pastChallengeList);
		} else {
			PopulatePreviousEventText(null);
		}

		if (futureChallengeList != null && futureChallengeList.Count > 0) {
			PopulateFutureEventText(futureChallengeList[0], invokeUpdate);
		} else {
			PopulateFutureEventText(null, invokeUpdate);
		}
	}

	/// <summary>
	/// Fills the active challenge's name, end countdown, description, player score, tier
	/// requirement labels and progress slider.
	/// </summary>
	private void PopulateChallengePanel(Challenge challenge) {
		Player player = Player.GetCurrentPlayer();
		if (player == null) {
			return;
		}

		currentChallenge = challenge;

		eventName.text = LanguageContext.GetServerLanguageEntry (challenge.Name);

		// Shows the 'now' text once EndTime is not later than server time; the countdown is
		// formatted only while time remains.
		string timeRemaining = LanguageContext.GetScriptLanguageEntry (TextUtils.nowText);
		if (challenge.EndTime > TimerManager.GetServerTimeSeconds ()) {
			timeRemaining = GetEventTimeRemaining (challenge);
		}
			
		endTimer.text = LanguageContext.GetScriptLanguageEntry (endingInText) + timeRemaining;

		ChallengeType challengeType = EnumUtils.GetChallengeType (challenge.Subtype);

		eventDescription.text = ChallengeDescriptions.Instance.GetChallengeType (challengeType);

		ChallengeContrib challengeContrib = player.GetChallengeContrib (challenge);

		// A missing contribution and negative points both show 0; otherwise the points go through
		// CostUtils.DisplayShortenedValue.
		string displayScore = "0";
		if (challengeContrib == null) {
			yourPoints.text = LanguageContext.GetScriptLanguageEntry (yourScoreText) + displayScore;
		} else if(challengeContrib.Points < 0){
			yourPoints.text = LanguageContext.GetScriptLanguageEntry (yourScoreText) + displayScore;
		} else {
			yourPoints.text = LanguageContext.GetScriptLanguageEntry (yourScoreText) + CostUtils.DisplayShortenedValue(challengeContrib.Points);
		}

		// The bracket is picked by the player's CoreLevel, or by level 1 when the player has no
		// contribution yet.
		ChallengeBracket bracket = challenge.GetChallengeBracket(challengeContrib != null ? challengeContrib.CoreLevel : 1);

		int tierCount = bracket.tiers.Count;
		// Label 0 marks the slider's start and label i+1 shows tier i's requirement, so
		// tierRequirements needs one more entry than the bracket has tiers.
		tierRequirements [0].text = "0";
		for (int i = 0; i < tierCount; i ++) {
			tierRequirements [i+1].text = CostUtils.DisplayShortenedValue(bracket.tiers [i].PointsRequired);
		}

        // With no contribution the slider stays empty.
        currentEventProgressSlider.value = challengeContrib != null ? CalculateCurrentSliderValue(bracket, challengeContrib) : 0f;
	}

	/// <summary>
	/// Spawns one reward row per tier into tierTransform and records each row in
	/// spawnedRewardPrefabList for later destruction. The rows always come from the level-1
	/// bracket, whereas the requirement labels use the player's own bracket.
	/// </summary>
	private void PopulateTierRewardPanel(Challenge challenge, Transform tierTransform) {
		ChallengeBracket defaultBracket = challenge.GetChallengeBracket(1);

		int tierCount = defaultBracket.tiers.Count;

		for (int i = 0; i < tierCount; i++) {
			GameObject tierObject = UnityUtils.Instantiate2D (eventTierPanel, tierTransform.gameObject);
			EventRewardPanel rewardPanel = tierObject.GetComponent<EventRewardPanel> ();
			rewardPanel.SetEventRewardPanel (i, defaultBracket.tiers [i].Reward);
			spawnedRewardPrefabList.Add (tierObject);
		}
	}

    /// <summary>
    /// Maps points to a slider value: each tier passed adds 0.2, and progress toward the next tier
    /// adds a fraction of 0.2. Example with requirements 100, 300, 600, 1000, 1500 and 400 points:
    /// tiers 0 and 1 are passed, so nextTierIndex is 2 and the previous requirement is 300.
    /// (400-300)/(600-300) is about 0.333, which gives 2*0.2 + 0.333*0.2, about 0.467.
    /// </summary>
    private float CalculateCurrentSliderValue(ChallengeBracket bracket, ChallengeContrib challengeContrib) {
        // Points beyond the last requirement fill the slider. Points exactly equal to it fall
        // through and count as the last tier fully reached.
        if (challengeContrib.Points > bracket.tiers[bracket.tiers.Count - 1].PointsRequired) {
            return 1f;
        }
        long previousTierPoints = 0;
        int nextTierIndex = 0;
        for (int i = 0; i < bracket.tiers.Count; i++) {
            ChallengeTier currentTier = bracket.tiers[i];
            // The comparison is strict, and the scan keeps the last tier whose requirement is
            // below the points. With 300 points in the example above, only tier 0 is passed, so
            // nextTierIndex is 1 and (300-100)/(300-100) is 1, which gives 0.4.
            if (challengeContrib.Points > currentTier.PointsRequired) {
                previousTierPoints = currentTier.PointsRequired;
                nextTierIndex = i + 1;
            }
        }
        long pointsInCurrentTier = challengeContrib.Points - previousTierPoints;
        long tierRequirement = bracket.tiers[nextTierIndex].PointsRequired;
        long totalPointsForTier = tierRequirement - previousTierPoints;
        float currentTierValue = pointsInCurrentTier / (float)totalPointsForTier;	// 0 - 1
        float value = nextTierIndex * 0.2f + currentTierValue * 0.2f;

        return value;
    }

	/// <summary>
	/// Only the Active and Future tabs have a leaderboard component; any other value leaves
	/// eventLeaderboardPanel unchanged.
	/// </summary>
	private void PopulateLeaderboardPanel(Challenge challenge, EventPanelTab panelType) {
		if (panelType.Equals(EventPanelTab.Active)) {
			eventLeaderboardPanel = leaderBoardPanel.gameObject.GetComponent<EventLeaderboardPanel> ();
			eventLeaderboardPanel.SetLeaderboardPanel (challenge, panelType);
		}else if (panelType.Equals(EventPanelTab.Future)) {
			eventLeaderboardPanel = futureLeaderboardPrizesPanel.gameObject.GetComponent<EventLeaderboardPanel> ();
			eventLeaderboardPanel.SetLeaderboardPanel (challenge, panelType);
		}
	}

	/// <summary>
	/// Shows the no-event view and hides the active challenge's panels. Given an upcoming
	/// challenge, it shows that challenge's start countdown, stores it in futureChallenge and
	/// starts UpdateFuture. Given null, it hides the countdown text.
	/// </summary>
	private void PopulateNoEventPanel(Challenge challenge) {
		noEventPanel.SetActive (true);
		eventHistoryPanel.SetActive (false);
		leaderBoardPanel.SetActive (false);
		tierPrizesPanel.SetActive (false);
		infoPanel.SetActive (false);

		if (challenge == null) {
			noEventStartingInfoText.gameObject.SetActive (false);
		} else {
			noEventStartingInfoText.gameObject.SetActive (true);
			futureChallenge = challenge;
			// A start time already reached shows the 'now' text instead of formatting a zero or
			// negative span.
			if(challenge.StartTime - TimerManager.GetServerTimeSeconds () <= 0) {
				noEventStartingInfoText.text = LanguageContext.GetScriptLanguageEntry(startsInText) + " " + LanguageContext.GetScriptLanguageEntry(TextUtils.nowText);
			} else {
				noEventStartingInfoText.text = LanguageContext.GetScriptLanguageEntry(startsInText) + " " + GetEventStartTime(challenge);
			}

			if(!IsInvoking("UpdateFuture")) {
				InvokeRepeating("UpdateFuture", 0.0f, 1.0f);
			}

		}
	}

	/// <summary>
	/// The title is fixed; the info line shows how many past challenges still have rewards to
	/// collect.
	/// </summary>
	private void PopulatePreviousEventText(List<Challenge> challenges) {
		previousEventText.text = LanguageContext.GetScriptLanguageEntry (eventHistoryText);
		rewardCount = CalculateRewardCount (challenges);
		UpdateRewardCount ();
	}

	/// <summary>
	/// Counts at most one reward per past challenge and skips challenges whose EndTime plus
	/// EventsHistoryComponentPanel.EXPIRE_DURATION has passed. With a contribution, an unclaimed
	/// leaderboard position from 1 to 100 counts; otherwise a tier counts when PositionPoints
	/// reaches it and its index is above ClaimedTier. Without a contribution, an alliance challenge
	/// counts when the alliance holds a position in it and the player joined before it ended.
	/// </summary>
	private int CalculateRewardCount(List<Challenge> challenges) {
		Player player = Player.GetCurrentPlayer ();
		if (player == null) {
			return 0;
		}

		int rewardCount = 0;
		if (challenges != null) {
			for (int i = 0; i < challenges.Count; i++) {
				Challenge challenge = challenges [i];
				ChallengeContrib contrib = player.GetChallengeContrib (challenge);

				if (challenge.EndTime + EventsHistoryComponentPanel.EXPIRE_DURATION <= TimerManager.GetServerTimeSeconds ()) {
					continue;
				}
                if (contrib != null) {
                    if (!contrib.ClaimedPosition && (contrib.Position >= 1 && contrib.Position <= 100)) {
                        rewardCount++;
                    } else {
                        ChallengeBracket bracket = challenge.GetChallengeBracket(contrib.CoreLevel);
                        int tierCount = bracket.tiers.Count;

                        for(int j = 0; j < tierCount; j++) {
                            // Example: with ClaimedTier 1 and points reaching tiers 0 to 2, tiers
                            // 0 and 1 fail the ClaimedTier test and tier 2 passes. The break then
                            // stops further counting for this challenge.
                            if(contrib.PositionPoints >= bracket.tiers[j].PointsRequired
                               && contrib.ClaimedTier < (j)) {
                                rewardCount ++;
                                break;
                            }
                        }
                    }
                } else if (challenge.RequireAlliance && player.HasAlliance()) {
                    Alliance alliance = player.NetworkAlliance;
                    int allianceChallengeCount = alliance.challengePositions.Count;
                    for(int j = 0; j < allianceChallengeCount; j ++) {
                        ChallengePosition cPosition = alliance.challengePositions[j];
                        if(challenge.UniqueId == cPosition.Challenge && player.AllianceJoinTime < challenge.EndTime) {
                            rewardCount ++;
                            break;
                        }
                    }

                }
            }
        }

		return rewardCount;
	}

	/// <summary>
	/// Lowers the shown count by one after a claim without rescanning the challenges. The count is
	/// clamped at zero, so repeated calls cannot show a negative number.
	/// </summary>
	public void RewardClaimed() {
		rewardCount --;
		if (rewardCount < 0) {
			rewardCount = 0;
		}
		UpdateRewardCount ();
	}

	public void UpdateRewardCount() {
		previousEventInformation.text = string.Format(LanguageContext.GetScriptLanguageEntry (rewardsToCollectText), rewardCount);
	}

	/// <summary>
	/// Fills the header's next-event line with a short countdown, or with the announced-soon text
	/// when there is no upcoming challenge.
	/// </summary>
	private void PopulateFutureEventText(Challenge challenge, bool invokeUpdate) {
		nextEventText.text = LanguageContext.GetScriptLanguageEntry (eventNextText);

		if (challenge != null) {
			nextEventInformation.text = LanguageContext.GetScriptLanguageEntry (startsInText) + " " + GetEventShortStartTime(challenge);

			if(invokeUpdate && !IsInvoking("UpdateFuture")) {
				InvokeRepeating("UpdateFuture", 0.0f, 1.0f);
			}
		} else {
			nextEventInformation.text = LanguageContext.GetScriptLanguageEntry (announcedSoonText);
		}
	}

	/// <summary>
	/// Switches to the upcoming tab. It hides every active and history panel and destroys spawned
	/// tier rows and leaderboard entries. It then shows either the no-upcoming view or the first
	/// future challenge.
	/// </summary>
	private void OnNextEventButtonClick() {
		eventHistoryPanel.SetActive (false);
		leaderBoardPanel.SetActive (false);
		tierPrizesPanel.SetActive (false);
		infoPanel.SetActive (false);
		noEventPanel.SetActive (false);
		futureLeaderboardPrizesPanel.SetActive (false);

		Player player = Player.GetCurrentPlayer();
		PlayerChallenges playerChallenge = player.NetworkChallenges;

		SetCurrentActive (false);
		SetNextActive (true);
		SetHistoryActive (false);

		ClearRewardList ();

		if (eventLeaderboardPanel != null) {
			eventLeaderboardPanel.ClearList ();
		}
		
		List<Challenge> futureChallengeList = playerChallenge.futureChallenges;
		if (futureChallengeList.Count == 0) {
			noUpcomingEventPanel.SetActive (true);
			upcomingEventPanel.SetActive (false);
		} else {
			noUpcomingEventPanel.SetActive (false);
			upcomingEventPanel.SetActive (true);
			// This local hides the futureChallenge field, so the field is not updated here;
			// UpdateFuture keeps counting down whatever the field already holds.
			Challenge futureChallenge = futureChallengeList [0];
			PopulateFuturePanel(futureChallenge);
		}

		currentTab = EventPanelTab.Future;
	}

	/// <summary>
	/// Returning to the active tab rebuilds it from scratch through Init.
	/// </summary>
	private void OnCurrentEventButtonClick() {
		Init ();
	}

	/// <summary>
	/// Shows the history tab. It compares the id of the first past challenge in the data with the
	/// one in the first existing row: different ids rebuild every row, matching ids only refresh
	/// the existing rows. Both ids default to 0, so with no data and no rows nothing is built.
	/// </summary>
	public void OnEventHistoryButtonClick() {
		noUpcomingEventPanel.SetActive (false);
		upcomingEventPanel.SetActive (false);

		futureTierPrizesPanel.SetActive (false);
		futureLeaderboardPrizesPanel.SetActive (false);

		leaderBoardPanel.SetActive (false);
		tierPrizesPanel.SetActive (false);
		infoPanel.SetActive (false);
		noEventPanel.SetActive (false);
		eventHistoryPanel.SetActive (true);

		SetCurrentActive (false);
		SetNextActive (false);
		SetHistoryActive (true);

		Player player = Player.GetCurrentPlayer();
		PlayerChallenges playerChallenge = player.NetworkChallenges;

		List<Challenge> pastChallengeList = playerChallenge.pastChallenges;

		long realFirstChallengeId = 0;
		if (pastChallengeList != null && pastChallengeList.Count > 0) {
			realFirstChallengeId = pastChallengeList[0].UniqueId;
		}

		long displayFirstChallengeId = 0;
		if (pastEventList != null && pastEventList.Count > 0) {
			displayFirstChallengeId = pastEventList [0].GetComponent<EventsHistoryComponentPanel> ().GetChallenge ().UniqueId;
			for (int i = 0; i < pastEventList.Count; i++) {
				GameObject challengeObject = pastEventList [i];
				EventsHistoryComponentPanel challengeComponent = challengeObject.GetComponent<EventsHistoryComponentPanel> ();
				// If any row's claim button is disabled, a reload is requested. When Execute
				// returns true, the rows are cleared, the spinner is shown and the button is
				// locked until OnChallengeReloaded runs. The break stops at the first such row, so
				// one reload covers them all.
				if (!challengeComponent.IsClaimButtonEnabled ()) {
					PlayerReloadEventsData reloadEvents = new PlayerReloadEventsData ();
					if (reloadEvents.Execute ()) {
						ClearPastList ();
						EnableSpinner ();
						// Removing before adding keeps exactly one subscription of this handler,
						// even when the tab is opened again before the reload event arrives.
						// Delegates to the same method on the same instance compare equal.
						player.Controller.ChallengeEvent -= new System.EventHandler (OnChallengeReloaded);
						player.Controller.ChallengeEvent += new System.EventHandler (OnChallengeReloaded);
						eventHistoryButton.interactable = false;
						break;
					}
				}

			}
		}

		// displayFirstChallengeId was read before any clearing above, so this comparison uses the
		// rows as they were when the tab opened.
		if (displayFirstChallengeId != realFirstChallengeId) {
			ClearPastList ();
			for (int i = 0; i < pastChallengeList.Count; i++) {
				GameObject challengeObject = UnityUtils.Instantiate (eventHistoryComponentPanel, eventHistoryPanel);
				EventsHistoryComponentPanel challengeComponent = challengeObject.GetComponent<EventsHistoryComponentPanel> ();
				pastEventList.Add (challengeObject);
				challengeComponent.Init (pastChallengeList [i]);
			}
		} else {
			if (pastEventList != null) {
				for (int i = 0; i < pastEventList.Count; i++) {
					GameObject challengeObject = pastEventList [i];
					EventsHistoryComponentPanel challengeComponent = challengeObject.GetComponent<EventsHistoryComponentPanel> ();
					challengeComponent.Refresh ();
				}
			}
		}

		currentTab = EventPanelTab.Past;
	}

	/// <summary>
	/// Handles the reload started from the history tab. The history button is re-enabled on every
	/// ChallengeEvent. Only a RELOAD_CHALLENGES event unsubscribes this handler, hides the spinner
	/// and builds one row per past challenge.
	/// </summary>
	private void OnChallengeReloaded(object sender, System.EventArgs e) {
		eventHistoryButton.interactable = true;
		Player player = Player.GetCurrentPlayer ();
		if (player == null) {
			return;
		}

		ChallengeEventArgs ChallengeEvent = e as ChallengeEventArgs;
		if (ChallengeEvent != null && ChallengeEvent.eventType == ChallengeEventArgs.EventType.RELOAD_CHALLENGES) {
			player.Controller.ChallengeEvent -= new System.EventHandler (OnChallengeReloaded);
			DisableSpinner ();

			PlayerChallenges playerChallenge = Player.GetCurrentPlayer().NetworkChallenges;
			List<Challenge> pastChallenges = playerChallenge.pastChallenges;
			for (int i = 0; i < pastChallenges.Count; i++) {
				GameObject challengeObject = UnityUtils.Instantiate (eventHistoryComponentPanel, eventHistoryPanel);
				EventsHistoryComponentPanel challengeComponent = challengeObject.GetComponent<EventsHistoryComponentPanel> ();
				pastEventList.Add (challengeObject);
				challengeComponent.Init (pastChallenges [i]);
			}
		}
	}

	/// <summary>
	/// Shows the active challenge's leaderboard in place of the tier prizes; PopulateChallengePanel
	/// must already have set currentChallenge.
	/// </summary>
	public void OnLeaderboardButtonClick() {
		leaderBoardPanel.SetActive (true);

		PopulateLeaderboardPanel (currentChallenge, EventPanelTab.Active);
		tierPrizesPanel.SetActive (false);
	}

	/// <summary>
	/// Leaderboard entries are cleared when leaving the leaderboard view and are rebuilt the next
	/// time OnLeaderboardButtonClick runs.
	/// </summary>
	public void OnTierPrizesButtonClick() {
		tierPrizesPanel.SetActive (true);
		leaderBoardPanel.SetActive (false);
		if (eventLeaderboardPanel != null) {
			eventLeaderboardPanel.ClearList ();
		}
	}

	/// <summary>
	/// The upcoming tab's toggles only switch visibility; PopulateFuturePanel already filled both
	/// views.
	/// </summary>
	public void OnFutureLeaderboardButtonClick() {
		futureLeaderboardPrizesPanel.SetActive (true);
		futureTierPrizesPanel.SetActive (false);
	}

	public void OnFutureTierPrizesButtonClick() {
		futureTierPrizesPanel.SetActive (true);
		futureLeaderboardPrizesPanel.SetActive (false);
	}

	/// <summary>
	/// Runs once a second from InvokeRepeating and stops itself when the info panel is hidden. When
	/// the active challenge has ended, it stops, requests fresh data through ChallengeCheck and
	/// writes the 'now' text one last time.
	/// </summary>
	private void UpdatePanel() {
		if (infoPanel.activeSelf) {
			string timeRemaining = LanguageContext.GetScriptLanguageEntry (TextUtils.nowText);
			if (currentChallenge.EndTime > TimerManager.GetServerTimeSeconds ()) {
				timeRemaining = GetEventTimeRemaining (currentChallenge);
			} else {
				CancelInvoke ("UpdatePanel");
				ChallengeCheck ();
			}
			endTimer.text = LanguageContext.GetScriptLanguageEntry (endingInText) + timeRemaining;
		} else {
			CancelInvoke ("UpdatePanel");
		}
	}

	/// <summary>
	/// Runs once a second to count down to futureChallenge. Each tick updates the header line and
	/// the body text of the view that is showing, checking the upcoming panel first and then the
	/// no-event panel. Once the start time has passed, or no future challenge is set, it stops and
	/// requests fresh data instead.
	/// </summary>
	private void UpdateFuture() {
		string eventStartTime = LanguageContext.GetScriptLanguageEntry (TextUtils.nowText);
		string shortEventStartTime = LanguageContext.GetScriptLanguageEntry (TextUtils.nowText);
		// Because of >=, a start time equal to server time still formats once, as zero seconds,
		// before the next tick stops the loop.
		if (futureChallenge != null && futureChallenge.StartTime >= TimerManager.GetServerTimeSeconds ()) {
			shortEventStartTime = GetEventShortStartTime(futureChallenge);
			eventStartTime = GetEventStartTime (futureChallenge);
		} else {
			CancelInvoke ("UpdateFuture");
			ChallengeCheck ();
			return;
		} 

		nextEventInformation.text = LanguageContext.GetScriptLanguageEntry (startsInText) + " " + shortEventStartTime; 

		if (upcomingEventPanel.activeSelf) {
			futureStartTimer.text = LanguageContext.GetScriptLanguageEntry (startsInText) + " " + eventStartTime;
		} else if (noEventPanel.activeSelf) {
			noEventStartingInfoText.text = LanguageContext.GetScriptLanguageEntry (startsInText) + " " + eventStartTime;
		}
	}

	/// <summary>
	/// One-shot handler for the reload requested by ChallengeCheck. It unsubscribes first, then
	/// rebuilds the tab named by currentTab and updates the HUD events panel to match. The active
	/// tab prefers an active challenge, then an upcoming one, then the empty view. The upcoming tab
	/// shows the first future challenge or the no-upcoming view, and the past tab is left
	/// unchanged.
	/// </summary>
	private void OnHandleFutureEventStateChange(object sender, System.EventArgs e) {
		Player.GetCurrentPlayer().Controller.ChallengeEvent -= new System.EventHandler(OnHandleFutureEventStateChange);

		ChallengeEventArgs ChallengeEvent = e as ChallengeEventArgs;
		if (ChallengeEvent != null) {
			Player player = Player.GetCurrentPlayer ();
			PlayerChallenges playerChallenge = player.NetworkChallenges;

			List<Challenge> pastChallengeList = playerChallenge.pastChallenges;
			List<Challenge> futureChallengeList = playerChallenge.futureChallenges;
			List<Challenge> currentChallengeList = playerChallenge.activeChallenges;

			if (currentTab == EventPanelTab.Active && currentChallengeList != null && currentChallengeList.Count > 0) {
				tierPrizesPanel.SetActive (true);
				infoPanel.SetActive (true);
				noUpcomingEventPanel.SetActive (false);
				noEventPanel.SetActive (false);

				// false keeps PopulateHeader from starting UpdateFuture; this branch starts only
				// UpdatePanel.
				PopulateHeader (pastChallengeList, futureChallengeList, false);

				PopulateChallengePanel (currentChallengeList [0]);
				PopulateTierRewardPanel (currentChallengeList [0], eventTierTransform);

				if (!IsInvoking ("UpdatePanel")) {
					InvokeRepeating ("UpdatePanel", 0.0f, 1.0f);
				}

				UIController.GetUIController().mainHudPanel.eventsHudPanel.SetActiveChallenge(currentChallengeList[0]);
			} else if (currentTab == EventPanelTab.Active && futureChallengeList != null && futureChallengeList.Count > 0) {
				PopulateNoEventPanel (futureChallengeList[0]);
				UIController.GetUIController().mainHudPanel.eventsHudPanel.SetFutureChallenge(futureChallengeList[0]);
			} else if(currentTab == EventPanelTab.Active) {
				PopulateNoEventPanel (null);
				UIController.GetUIController().mainHudPanel.eventsHudPanel.ClearChallengeState();
			} else if (currentTab == EventPanelTab.Future && futureChallengeList != null && futureChallengeList.Count > 0) {
				futureChallenge = futureChallengeList [0];
				PopulateFuturePanel (futureChallenge);
				UIController.GetUIController().mainHudPanel.eventsHudPanel.SetFutureChallenge(futureChallengeList[0]);
				if(!IsInvoking("UpdateFuture")) {
					InvokeRepeating("UpdateFuture", 0.0f, 1.0f);
				}

				// UpdateFuture is already running at this point, so false skips a second start
				// check.
				PopulateHeader (pastChallengeList, futureChallengeList, false);
			} else if (currentTab == EventPanelTab.Future) {
				noUpcomingEventPanel.SetActive (true);
				upcomingEventPanel.SetActive (false);
				futureTierPrizesPanel.SetActive (false);
				PopulateFutureEventText(null, false);
			}
		}
	}

	/// <summary>
	/// Fills the upcoming tab for the given challenge: name, start countdown, description, tier
	/// rewards and leaderboard prizes, with the tier prizes view shown.
	/// </summary>
	private void PopulateFuturePanel(Challenge futureChallenge) {
		futureEventName.text = LanguageContext.GetServerLanguageEntry(futureChallenge.Name);

		string startTime = LanguageContext.GetScriptLanguageEntry(TextUtils.nowText);
		if (futureChallenge.StartTime > TimerManager.GetServerTimeSeconds()) {
			startTime = GetEventStartTime(futureChallenge);
		}
		futureStartTimer.text = LanguageContext.GetScriptLanguageEntry(startsInText) + " " + startTime;

		ChallengeType challengeType = EnumUtils.GetChallengeType(futureChallenge.Subtype);

		futureEventDescription.text = ChallengeDescriptions.Instance.GetChallengeType(challengeType);

		futureTierPrizesPanel.SetActive(true);

		PopulateTierRewardPanel(futureChallenge, futureEventTierTransform);
		PopulateLeaderboardPanel (futureChallenge, EventPanelTab.Future);
	}

	/// <summary>
	/// Requests fresh event data. OnHandleFutureEventStateChange is subscribed only when Execute
	/// returns true, using remove-then-add so it is never attached twice.
	/// </summary>
	private void ChallengeCheck() {
		PlayerReloadEventsData data = new PlayerReloadEventsData ();
		if (data.Execute ()) {
			Player.GetCurrentPlayer ().Controller.ChallengeEvent -= new System.EventHandler (OnHandleFutureEventStateChange);
			Player.GetCurrentPlayer ().Controller.ChallengeEvent += new System.EventHandler (OnHandleFutureEventStateChange);
		}
	}

	/// <summary>
	/// Formats the time until StartTime with localized hour, minute and second suffixes, folding
	/// whole days into the hour count. Hours take two digits from 10 up and one digit from 1 to 9.
	/// Under an hour it shows minutes and seconds, under a minute only seconds. Example: 90061
	/// seconds shows 25 hours, 01 minutes, 01 seconds; 3725 seconds shows 1 hour, 02 minutes, 05
	/// seconds.
	/// </summary>
	public static string GetEventStartTime(Challenge challenge) {
		long secondsRemaining = challenge.StartTime - TimerManager.GetServerTimeSeconds();

		System.TimeSpan t = System.TimeSpan.FromSeconds(secondsRemaining);
		
		string timerDisplay = "";
		if(t.Hours + t.Days * 24 > 9) {
			string minutesString = LanguageContext.GetScriptLanguageEntry("minutes_short");
			string secondsString = LanguageContext.GetScriptLanguageEntry("seconds_short");
			string hoursString = LanguageContext.GetScriptLanguageEntry("hours_short");
			timerDisplay = string.Format("{0:D2}" + hoursString + " {1:D2}" + minutesString + " {2:D2}" + secondsString ,t.Hours + t.Days * 24, t.Minutes , t.Seconds);
		} else if(t.Hours + t.Days * 24 > 0) {
			string minutesString = LanguageContext.GetScriptLanguageEntry("minutes_short");
			string secondsString = LanguageContext.GetScriptLanguageEntry("seconds_short");
			string hoursString = LanguageContext.GetScriptLanguageEntry("hours_short");
			timerDisplay = string.Format("{0:D1}" + hoursString + " {1:D2}" + minutesString + " {2:D2}" + secondsString, t.Hours + t.Days * 24, t.Minutes , t.Seconds);
		} else if(t.Minutes > 0) {
			string minutesString = LanguageContext.GetScriptLanguageEntry("minutes_short");
			string secondsString = LanguageContext.GetScriptLanguageEntry("seconds_short");
			timerDisplay = string.Format("{0:D2}" + minutesString + " {1:D2}" + secondsString, t.Minutes , t.Seconds);
		} else {
			string secondsString = LanguageContext.GetScriptLanguageEntry("seconds_short");
			timerDisplay = string.Format("{0:D2}" + secondsString, t.Seconds);
		}
		
		return timerDisplay;
	}

	/// <summary>
	/// Uses the same ranges as GetEventStartTime but drops the seconds whenever hours or minutes
	/// are shown, to fit the header line. Only under a minute does it show seconds.
	/// </summary>
	public static string GetEventShortStartTime(Challenge challenge) {
		long secondsRemaining = challenge.StartTime - TimerManager.GetServerTimeSeconds();
		
		System.TimeSpan t = System.TimeSpan.FromSeconds(secondsRemaining);
		
		string timerDisplay = "";
		if(t.Hours + t.Days * 24 > 9) {
			string minutesString = LanguageContext.GetScriptLanguageEntry("minutes_short");
			string hoursString = LanguageContext.GetScriptLanguageEntry("hours_short");
			timerDisplay = string.Format("{0:D2}" + hoursString + " {1:D2}" + minutesString ,t.Hours + t.Days * 24, t.Minutes);
		} else if(t.Hours + t.Days * 24 > 0) {
			string minutesString = LanguageContext.GetScriptLanguageEntry("minutes_short");
			string hoursString = LanguageContext.GetScriptLanguageEntry("hours_short");
			timerDisplay = string.Format("{0:D1}" + hoursString + " {1:D2}" + minutesString, t.Hours + t.Days * 24, t.Minutes);
		} else if(t.Minutes > 0) {
			string minutesString = LanguageContext.GetScriptLanguageEntry("minutes_short");
			timerDisplay = string.Format("{0:D2}" + minutesString, t.Minutes);
		} else {
			string secondsString = LanguageContext.GetScriptLanguageEntry("seconds_short");
			timerDisplay = string.Format("{0:D2}" + secondsString, t.Seconds);
		}
		
		return timerDisplay;
	}

	/// <summary>
	/// Counts down to EndTime instead of StartTime. Below one hour it always shows minutes and
	/// seconds, so 45 seconds reads as 00 minutes 45 seconds; there is no seconds-only case.
	/// </summary>
	public static string GetEventTimeRemaining(Challenge challenge) {
		long secondsRemaining = challenge.EndTime - TimerManager.GetServerTimeSeconds();
		
		System.TimeSpan t = System.TimeSpan.FromSeconds(secondsRemaining);
		
		string timerDisplay = "";
		if(t.Hours + t.Days * 24 > 9) {
			string minutesString = LanguageContext.GetScriptLanguageEntry("minutes_short");
			string secondsString = LanguageContext.GetScriptLanguageEntry("seconds_short");
			string hoursString = LanguageContext.GetScriptLanguageEntry("hours_short");
			timerDisplay = string.Format("{0:D2}" + hoursString + " {1:D2}" + minutesString + " {2:D2}" + secondsString, t.Hours + t.Days * 24, t.Minutes , t.Seconds);

		} else if(t.Hours + t.Days * 24 > 0) {
			string minutesString = LanguageContext.GetScriptLanguageEntry("minutes_short");
			string secondsString = LanguageContext.GetScriptLanguageEntry("seconds_short");
			string hoursString = LanguageContext.GetScriptLanguageEntry("hours_short");
			timerDisplay = string.Format("{0:D1}" + hoursString + " {1:D2}" + minutesString + " {2:D2}" + secondsString, t.Hours + t.Days * 24, t.Minutes , t.Seconds);
		} else {
			string minutesString = LanguageContext.GetScriptLanguageEntry("minutes_short");
			string secondsString = LanguageContext.GetScriptLanguageEntry("seconds_short");
			timerDisplay = string.Format("{0:D2}" + minutesString + " {1:D2}" + secondsString, t.Minutes , t.Seconds);
		}
		
		return timerDisplay;
	}

	/// <summary>
	/// Destroys every spawned tier reward row and empties the list.
	/// </summary>
	public void ClearRewardList() {
		for (int i = 0; i < spawnedRewardPrefabList.Count; i++) {
			Destroy(spawnedRewardPrefabList[i]);
		}
		spawnedRewardPrefabList.Clear ();
	}

	public void ClearPastList() {
		UnityUtils.ClearGameObjectList (pastEventList);
	}

	/// <summary>
	/// Toggles the screen: calls NewActivity with this panel when it is not active and enabled, and
	/// Close otherwise.
	/// </summary>
	public void OnEventsButtonClick() {
		if (!isActiveAndEnabled) {
			ActivityManager.NewActivity (true, this);
		} else if (isActiveAndEnabled) {
			ActivityManager.Close (true);
		}
	}

	public void OnEventsButtonBackClick() {
		ActivityManager.Close (true);
	}

	/// <summary>
	/// Leaving the screen drops spawned rows and leaderboard entries. CancelInvoke with no argument
	/// stops every pending Invoke on this component, including both countdown loops.
	/// </summary>
	private void OnDisable() {
		noEventPanel.SetActive (false);
		leaderBoardPanel.SetActive (false);
		ClearRewardList ();

		if (eventLeaderboardPanel != null) {
			eventLeaderboardPanel.ClearList ();
		}

		if (IsInvoking ("UpdatePanel") || IsInvoking ("UpdateFuture")) {
			CancelInvoke ();
		}
	}

	/// <summary>
	/// Each tab highlight switches its background, dots and glow together. It recolors the tab's
	/// label or icon to TextUtils.mainColor when selected and to secondary1Color otherwise.
	/// </summary>
	private void SetCurrentActive(bool value) {
		currentEventButtonBG.gameObject.SetActive (value);
		currentEventButtonDots.gameObject.SetActive (value);
		currentEventButtonGlow.gameObject.SetActive (value);

		if (value) {
			currentEventSprite.GetComponent<Image> ().color = TextUtils.mainColor;
		} else {
			currentEventSprite.GetComponent<Image> ().color = TextUtils.secondary1Color;
		}
	}

	private void SetNextActive(bool value) {
		nextEventButtonBG.gameObject.SetActive (value);
		nextEventButtonDots.gameObject.SetActive (value);
		nextEventButtonGlow.gameObject.SetActive (value);

		if (value) {
			nextEventText.GetComponent<Text> ().color = TextUtils.mainColor;
		} else {
			nextEventText.GetComponent<Text> ().color = TextUtils.secondary1Color;
		}
	}

	private void SetHistoryActive(bool value) {
		historyEventButtonBG.gameObject.SetActive (value);
		historyEventButtonDots.gameObject.SetActive (value);
		historyEventButtonGlow.gameObject.SetActive (value);

		if (value) {
			previousEventText.GetComponent<Text> ().color = TextUtils.mainColor;
		} else {
			previousEventText.GetComponent<Text> ().color = TextUtils.secondary1Color;
		}
	}

	private void EnableSpinner() {
		previousEventSpinner.SetActive (true);
	}

	private void DisableSpinner() {
		previousEventSpinner.SetActive (false);
	}
	/// <summary>
	/// Returns true to the base Panel's BlockInput query.
	/// </summary>
	public override bool BlockInput ()
	{
		return true;
	}
}
