using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Time;
using MeltaTro.Data;
using System;
using BelsaNex.ClientUnity.Localization;

/// <summary>
/// Card for one running challenge: a collapsed summary that expands into leaderboard and tier
/// prizes, refreshes its timer every second, and fades itself out in the last five seconds.
/// </summary>
public class ComponentPanelCurrentChallenge : MonoBehaviour {

    [Header("Challenge Info")]
	public Image challengeFlag;
	public Image challengeIcon;
	public Text challengeTitle;
	public Text challengeType;
	public Text endTimer;
	public Slider challengeProgressSlider;

    [Header("Bracket Info")]
	public Text bracketTierText;
	public Image bracketIcon;
	public Text bracketRankLabel;
	public Text playerRankBracket;
	public Text[] bracketRankTiersText;
    public Text[] flashBracketRankTiersText;
	public GameObject bracketInfoHolder;
    public GameObject flashBracketInfoHolder;

    [Space(10)]
	public Text playerScore;
	public Image leaderboardMedalIcon;
	public Text playerLeaderboardRank;
	public GameObject leaderboardTextContainer;

	public Text challengeDescription;

    public Text challengeEndText;
    
    public Button expandedChallengePanelButton;

	public Button tierPrizesPanelButton;
	public Button leaderBoardPanelButton;
	public GameObject leaderBoardsPanel;
	public GameObject tierPrizesPanel;
    public GameObject topComponentHolder;
	public GameObject expandedComponentInfoHolder;
	public GameObject expandedProgressBarContainer;

	public GameObject challengeTierComponent;
	public Transform challengeTierTransform;
	public Slider expandedProgressSlider;

    public EventLeaderboardPanel challengeLeaderBoardsPanel;

	private Challenge challenge;

    public Challenge Challenge
    {
        get { return challenge; }
    }

    public event Action ChallengeComponentOpened;

    public event Action ChallengeComponentClosed;

    private List<GameObject> spawnedRewardPrefabList = new List<GameObject>();

    public Animator animator;
    [NonSerialized]
    public bool isSelected;

    public GameObject descriptionPanel;
    public GameObject spaceHolder;

    bool animationStarted = false;

    /// <summary>
    /// Listeners are added here and removed in OnDisable, so each enable/disable pair leaves
    /// exactly one listener per button.
    /// </summary>
    void OnEnable() {

        expandedChallengePanelButton.onClick.AddListener(OnExpandComponentClick);

        tierPrizesPanelButton.onClick.AddListener(OnTierPrizesButtonClick);
        leaderBoardPanelButton.onClick.AddListener(OnLeaderboardButtonClick);

        // The IsInvoking guard keeps re-enabling from stacking a second one-second timer.
        if(!IsInvoking("UpdatePanel")) {
            InvokeRepeating("UpdatePanel", 0, 1f);
        }

        // The string overload only stops a coroutine started by name, which is how ClearChallenge
        // is started in UpdatePanel.
        StopCoroutine("ClearChallenge");
    }

    /// <summary>
    /// CancelInvoke with no argument stops every Invoke on this behaviour, including the
    /// UpdatePanel timer.
    /// </summary>
    public void OnDisable() {

        CancelInvoke();

        expandedChallengePanelButton.onClick.RemoveListener(OnExpandComponentClick);

        tierPrizesPanelButton.onClick.RemoveListener(OnTierPrizesButtonClick);
        leaderBoardPanelButton.onClick.RemoveListener(OnLeaderboardButtonClick);

        StopCoroutine("ClearChallenge");
    }

    /// <summary>
    /// Gets the challenge and sets up the UI components within it
    /// </summary>
    public void SetChallenge(Challenge challenge) {

        // With no current player nothing is stored, so Challenge stays at its previous value and
        // UpdatePanel reads the old challenge.
        Player player = Player.GetCurrentPlayer();
        if(player == null) {
            return;
        }

        this.challenge = challenge;

        //Setup the tier
        bracketTierText.text = LanguageContext.GetScriptLanguageEntry("tier_text") + ": ";

        //Setup the timer
        string timeRemaining = GetEndTime();
        endTimer.text = LanguageContext.GetScriptLanguageEntry("challenge_ending_in") + "<b><color=#" + "9AD5FEFF" + ">" + timeRemaining + "</color></b>";

        //Basic setup of the player's current challenge info.
        SetupBasicChallengeDisplay();

        //Get our player's score contribution to the event
        ChallengeContrib challengeContrib = player.GetChallengeContrib(challenge);
        
        if(challengeContrib != null) {

            SetCurrentPointValue(challengeContrib);
         
            // The bracket is chosen by the contributor's CoreLevel. Without a contrib or bracket,
            // the tier, rank and sliders keep whatever they showed before.
            ChallengeBracket currentBracket = challenge.GetChallengeBracket(challengeContrib.CoreLevel);

            if(currentBracket != null) {

                //Set the progress on the main slider
                challengeProgressSlider.value = CalculateCurrentSliderValue(currentBracket, challengeContrib);
                
                GetLeaderboardRank();

                int maxTiers = currentBracket.tiers.Count;

                // This runs before the tier is computed because it turns on the holder whose tier
                // labels SetupChallengeTier relies on.
                SetCurrentProgressSlider(currentBracket, maxTiers);

                expandedProgressSlider.value = CalculateExpandedSliderValue(currentBracket, challengeContrib);
                
                int currentTier = GetCurrentTier(challengeContrib, currentBracket);

                SetupChallengeTier(challengeContrib, currentBracket, maxTiers, currentTier);
                
            } else {
                LogUtils.LogWarning("Could not find bracket for challenge [name=" + challenge.Name + ", subtype=" + challenge.Subtype + "]");
            }
        } else {
            LogUtils.LogWarning("Could not find contrib for challenge [name=" + challenge.Name + ", subtype=" + challenge.Subtype + "]");
        }
    }

    void SetupBasicChallengeDisplay() {
        
        challengeTitle.text = LanguageContext.GetServerLanguageEntry(challenge.Name);
        
        string flagSprite;

        if(challenge.RequireAlliance) {
            challengeType.text = "<color=#" + "50D8FFFF" + ">" + LanguageContext.GetScriptLanguageEntry("alliance") + "</color>";
            flagSprite = "challenge_flag_alliance";
        } else {
            challengeType.text = "<color=#" + "FFAC4BFF" + ">" + LanguageContext.GetScriptLanguageEntry("personal") + "</color>";
            flagSprite = "challenge_flag_personal";
        }

        ChallengeType challengeKind = EnumUtils.GetChallengeType(challenge.Subtype);

        challengeFlag.sprite = ResourceManager.GetChallengeIconSpriteResource(flagSprite);
        challengeIcon.sprite = SpriteUtils.GetSprite(challengeKind);

        challengeDescription.text = ChallengeDescriptions.Instance.GetChallengeType(challengeKind);
    }

    /// <summary>
    /// Once the end time has passed, the "now" text replaces a countdown that would otherwise be
    /// zero or negative.
    /// </summary>
    string GetEndTime() {
        
        if(challenge.EndTime > TimerManager.GetServerTimeSeconds()) {
            return ChallengePanel.GetChallengeTimeRemaining(challenge);
        } else {
            return LanguageContext.GetScriptLanguageEntry(TextUtils.nowText);
        }
    }

    void SetCurrentPointValue(ChallengeContrib challengeContrib) {

        string playerScorePointsString = "0";

        if(challengeContrib == null) {
            playerScore.text = LanguageContext.GetScriptLanguageEntry("challenge_points") + " <b>"

			+ TextUtils.AddColorTags(playerScorePointsString, TextUtils.highlightedHex)

            + "</b>";
        }
        else {

            // Negative points show as "0" rather than a minus value.
            if(challengeContrib.Points < 0) {
                playerScore.text = LanguageContext.GetScriptLanguageEntry("challenge_points") + " <b>"

				+ TextUtils.AddColorTags(playerScorePointsString, TextUtils.highlightedHex)

                + "</b>";
            }
            else {

                playerScore.text = LanguageContext.GetScriptLanguageEntry("challenge_points") + " <b>"

				+ TextUtils.AddColorTags(TextUtils.DisplayShortenedValue(challengeContrib.Points), TextUtils.highlightedHex)

                + "</b>";
            }
        }
    }

    /// <summary>
    /// A bracket with three tiers uses the separate "flash" layout. Any other count uses the normal
    /// layout, whose text array must hold at least maxTiers entries.
    /// </summary>
    void SetCurrentProgressSlider(ChallengeBracket bracket, int maxTiers) {
        
        if(maxTiers == 3) {
            flashBracketInfoHolder.SetActive(true);
        }
        else {
            bracketInfoHolder.SetActive(true);
        }

        if(maxTiers == 3) {
            for(int i = 0; i < maxTiers; i++) {
                int pointReq = bracket.tiers[i].PointsRequired;
                flashBracketRankTiersText[i].text = TextUtils.DisplayShortenedValue(pointReq);
            }
        }
        else {
            for(int i = 0; i < maxTiers; i++) {
                int pointReq = bracket.tiers[i].PointsRequired;
                bracketRankTiersText[i].text = TextUtils.DisplayShortenedValue(pointReq);
            }
        }
    }

    /// <summary>
    /// Returns the highest tier whose requirement is strictly exceeded, or 0 if none is. For
    /// example, requirements 100/500/1000 and 600 points give 1. Reaching exactly 500 does not
    /// count.
    /// </summary>
    int GetCurrentTier(ChallengeContrib challengeContrib, ChallengeBracket bracket) {

        int tierIndex = 0;

        for(int i = 0; i < bracket.tiers.Count; i++) {
            ChallengeTier tier = bracket.tiers[i];

            if(challengeContrib.Points > tier.PointsRequired) {
                tierIndex = i;
            }
        }

        return tierIndex;
    }

    void SetupChallengeTier(ChallengeContrib challengeContrib, ChallengeBracket bracket, int maxTiers, int currentTier) {

		// Three-tier brackets index names and icons from 1, so tier 0 shows as "bronze". Other
		// brackets use the index directly.
		if(maxTiers == 3) {
			// Points at or below the first requirement are unranked. The icon is left unchanged in
			// that case.
			if(challengeContrib.Points <= bracket.tiers[0].PointsRequired) {
				playerRankBracket.text = SetTierText(-1);	//Unranked
			}
			else {
				playerRankBracket.text = SetTierText(currentTier + 1);
				bracketIcon.sprite = ResourceManager.GetEventSpriteResource( (currentTier + 1) );
			}
		}
		else {
			if(challengeContrib.Points <= bracket.tiers[0].PointsRequired) {
				playerRankBracket.text = SetTierText(-1);	//Unranked
			}
			else {
				playerRankBracket.text = SetTierText(currentTier);
				bracketIcon.sprite = ResourceManager.GetEventSpriteResource(currentTier);
			}
		}
    }

    /// <summary>
    /// Updates the timer for the current panel.
    /// </summary>
    void UpdatePanel() {

        if(gameObject.activeSelf)
        {
            string timeRemaining = LanguageContext.GetScriptLanguageEntry(TextUtils.nowText);

            var timeLeft = challenge.EndTime - TimerManager.GetServerTimeSeconds();

            if(challenge.EndTime > TimerManager.GetServerTimeSeconds()) {
                timeRemaining = ChallengePanel.GetChallengeTimeRemaining(challenge);
                // The animationStarted flag is set inside ClearChallenge before its first wait, so
                // later ticks within the final five seconds do not start it again.
                if(timeLeft <= 5 && !animationStarted) {
                    expandedChallengePanelButton.interactable = false;
                    StartCoroutine ("ClearChallenge");
                }
            } else {
                CancelInvoke("UpdatePanel");
            }
            endTimer.text = LanguageContext.GetScriptLanguageEntry("challenge_ending_in") + "<b><color=#" + "9AD5FEFF" + ">" + timeRemaining + "</color></b>";

        }
		else {
            CancelInvoke("UpdatePanel");
        }
    }
	
	
	
	//Button Events
    /// <summary>
    /// Toggles the preferred UI between the collapsed and expanded forms of the component.
    /// </summary>
	void SwapActiveUI(bool setActive) {
		
		expandedComponentInfoHolder.SetActive(setActive);
		leaderBoardsPanel.SetActive(setActive);
        descriptionPanel.SetActive(setActive);
		expandedProgressBarContainer.SetActive(setActive);
		
		leaderboardMedalIcon.gameObject.SetActive(!setActive);
		playerLeaderboardRank.gameObject.SetActive(!setActive);
		playerRankBracket.gameObject.SetActive(!setActive);
		bracketIcon.gameObject.SetActive(!setActive);
		leaderboardTextContainer.SetActive(!setActive);
		bracketRankLabel.gameObject.SetActive(!setActive);
		challengeProgressSlider.gameObject.SetActive(!setActive);
        spaceHolder.SetActive(!setActive);

        playerScore.gameObject.SetActive(!setActive);
	}

    void OnExpandComponentClick() {

        // The description panel's active state decides whether this click expands or collapses the
        // card.
        if(!descriptionPanel.gameObject.activeInHierarchy) {
            
            SwapActiveUI(true);
            PopulateLeaderboardPanel(challenge);
        
            isSelected = true;
            if(ChallengeComponentOpened != null) {
                ChallengeComponentOpened();
            }

        } else {

            SwapActiveUI(false);
			tierPrizesPanel.SetActive(false);
            isSelected = false;

            if(ChallengeComponentClosed != null) {
                ChallengeComponentClosed();
            }
        }
    }

    public void OnLeaderboardButtonClick() {
        tierPrizesPanel.SetActive(false);
        leaderBoardsPanel.SetActive(true);
        PopulateLeaderboardPanel(challenge);
    }

    public void OnTierPrizesButtonClick() {
        leaderBoardsPanel.SetActive(false);
        tierPrizesPanel.SetActive(true);
        PopulateTierRewardPanel(challenge, challengeTierTransform);
    }

    public void PopulateLeaderboardPanel(Challenge challenge) {
        // The panel reference is fetched again on each call from the leaderboard button's object,
        // replacing whatever was assigned in the inspector.
        challengeLeaderBoardsPanel = leaderBoardPanelButton.gameObject.GetComponent<EventLeaderboardPanel>();
        challengeLeaderBoardsPanel.SetLeaderboardPanel(challenge);
    }

    public void GetLeaderboardRank() {

        // Rank 0 means no known position. It shows as "-" and gets the default colour.
        int rank = 0;
        string rankText = "-";

        Player player = Player.GetCurrentPlayer();

        if(challenge.RequireAlliance) {

            if(player.HasAlliance()) {

                Alliance alliance = player.NetworkAlliance;

                if(alliance != null) {
                    // When several entries match this challenge, the last one found wins.
                    for(int i = 0; i < alliance.challengePositions.Count; i++) {
                        ChallengePosition position = alliance.challengePositions[i];
                        if(challenge.UniqueId == position.Challenge) {
                            rank = position.Position;
                        }
                    }
                } else {
                    LogUtils.LogWarning("Network alliance was null, but the player has an alliance.");
                }
            }

        } else {

            ChallengeContrib challengeContrib = player.GetChallengeContrib(challenge);
            if(challengeContrib != null) {
                rank = challengeContrib.Position;
            }
        }

        if(rank > 0) {
            rankText = CostUtils.LargeValueFormat(rank);
        }

		//Update UI
        playerLeaderboardRank.text = "<b>" + rankText + "</b>";

        // Colour bands: 1, 2–10, 11–25, 26–50, 51–100, and everything else, including 0.
        if( rank == 1 ) {
			leaderboardMedalIcon.color = TextUtils.Rank1Color;
			playerLeaderboardRank.color = TextUtils.Rank1Color;
		}
        else if( rank >= 2 && rank <= 10 ) {
			leaderboardMedalIcon.color = TextUtils.Rank210Color;
			playerLeaderboardRank.color = TextUtils.Rank210Color;
		}
        else if( rank >= 11 && rank <= 25 ) {
			leaderboardMedalIcon.color = TextUtils.Rank1125Color;
			playerLeaderboardRank.color = TextUtils.Rank1125Color;
		}
        else if( rank >= 26 && rank <= 50 ) {
			leaderboardMedalIcon.color = TextUtils.Rank2650Color;
			playerLeaderboardRank.color = TextUtils.Rank2650Color;
		}
        else if( rank >= 51 && rank <= 100 ) {
			leaderboardMedalIcon.color = TextUtils.Rank51100Color;
			playerLeaderboardRank.color = TextUtils.Rank51100Color;
		}
        else {
			leaderboardMedalIcon.color = TextUtils.mainColor;
			playerLeaderboardRank.color = TextUtils.mainColor;
		}
    }

    /// <summary>
    /// Fills in the Tier Prizes panel.
    /// </summary>
    void PopulateTierRewardPanel(Challenge challenge, Transform tierTransform) {

        // Prizes are taken from the bracket for the player's Headquarters level.
        Structure hq = Player.GetCurrentPlayer().GetHome().GetStructureByBuildingType(StructureType.Headquarters);
        ChallengeBracket bracket = challenge.GetChallengeBracket(hq.Level);

        int maxTiers = bracket.tiers.Count;

        // Reward panels spawned earlier are destroyed first, so repeated clicks do not pile up
        // copies.
        UnityUtils.ClearGameObjectList(spawnedRewardPrefabList);

        if(maxTiers == 3) {

            for(int i = 0; i < maxTiers; i++) {
            
                GameObject tierPanel = UnityUtils.Instantiate2D(challengeTierComponent, tierTransform.gameObject);
                
                EventRewardPanel tierRewardPanel = tierPanel.GetComponent<EventRewardPanel>();

                tierRewardPanel.SetChallengeFlash(i, bracket.tiers[i].Reward);

                spawnedRewardPrefabList.Add(tierPanel);
            }
        }
        else {
            for(int i = 0; i < maxTiers; i++) {
            
                GameObject tierPanel = UnityUtils.Instantiate2D(challengeTierComponent, tierTransform.gameObject);
                
                EventRewardPanel tierRewardPanel = tierPanel.GetComponent<EventRewardPanel>();

                tierRewardPanel.SetChallenge(i, bracket.tiers[i].Reward);

                spawnedRewardPrefabList.Add(tierPanel);
            }
        }
    }

    /// <summary>
    /// Gives overall progress across all tiers. With three tiers and requirements 100/500/1000, 300
    /// points is idx 1 plus a fraction of (300-100)/(500-100)=0.5, so 0.333+0.1665≈0.5. Any count
    /// other than three assumes five equal segments.
    /// </summary>
    float CalculateExpandedSliderValue(ChallengeBracket bracket, ChallengeContrib challengeContrib) {

        if(challengeContrib.Points > bracket.tiers[(bracket.tiers.Count - 1)].PointsRequired) {

            return 1f;

        } else {

            // Points above every requirement return 1 earlier, so idx stays below the tier count
            // here.
            long lastPointReq = 0;
            int idx = 0;

            for(int i = 0; i < bracket.tiers.Count; i++) {

                ChallengeTier tier = bracket.tiers[i];

                if(challengeContrib.Points > tier.PointsRequired) {
                    lastPointReq = tier.PointsRequired;
                    idx = i + 1;
                }
            }

            long delta1 = challengeContrib.Points - lastPointReq;
            
            long nextPoints = bracket.tiers[idx].PointsRequired;
            long delta2 = nextPoints - lastPointReq;

            float deltaFraction = (float)delta1 / delta2;
            
            float index = 0;

            if(bracket.tiers.Count == 3) {
                index = idx * 0.333f + deltaFraction * 0.333f;
            }
            else {
                index = idx * 0.2f + deltaFraction * 0.2f;
            }

            return index;
        }
    }

    /// <summary>
    /// Same segment search as the expanded slider, but returns only the fraction within the current
    /// segment. In the example above that is 0.5.
    /// </summary>
    float CalculateCurrentSliderValue(ChallengeBracket bracket, ChallengeContrib challengeContrib) {

        if(challengeContrib.Points > bracket.tiers[(bracket.tiers.Count - 1)].PointsRequired) {

            return 1f;

        } else {

            long lastPointReq = 0;
            int idx = 0;

            for(int i = 0; i < bracket.tiers.Count; i++) {

                ChallengeTier tier = bracket.tiers[i];

                if(challengeContrib.Points > tier.PointsRequired) {
                    lastPointReq = tier.PointsRequired;
                    idx = i + 1;
                }
            }

            long delta1 = challengeContrib.Points - lastPointReq;

            long nextPoints = bracket.tiers[idx].PointsRequired;
            long delta2 = nextPoints - lastPointReq;

            float deltaFraction = (float)delta1 / delta2;
            
            return deltaFraction;
        }
    }

    string SetTierText(int tier) {

        // Any tier outside -1..4 falls back to "recruit".
        string tierText = LanguageContext.GetScriptLanguageEntry("recruit");        //0
        switch (tier) {
            
            case 0:
                tierText = LanguageContext.GetScriptLanguageEntry("recruit");
                break;

            case 1:
                tierText = LanguageContext.GetScriptLanguageEntry("bronze");
                break;

            case 2:
                tierText = LanguageContext.GetScriptLanguageEntry("silver");
                break;

            case 3:
                tierText = LanguageContext.GetScriptLanguageEntry("gold");
                break;

            case 4:
                tierText = LanguageContext.GetScriptLanguageEntry("platinum");
                break;
            
            case -1:
                tierText = LanguageContext.GetScriptLanguageEntry("unranked");
                break;
        }

        return tierText;
    }

    public void DisableUI() {
        topComponentHolder.gameObject.SetActive(false);

        challengeEndText.text = LanguageContext.GetScriptLanguageEntry("challenge_ended");
        challengeEndText.gameObject.SetActive(true);
    }

    /// <summary>
    /// The card is collapsed first, so the closed event fires before the end text replaces the top
    /// content. The animator then removes it after two seconds.
    /// </summary>
    public IEnumerator ClearChallenge() {

        if(expandedComponentInfoHolder.activeInHierarchy) {
            OnExpandComponentClick();
        }

        DisableUI();

        animationStarted = true;

        yield return new WaitForSeconds(2f);

        animator.SetBool("IsRemoving", true);
    }

    public void Destroy() {
        Destroy(gameObject);
    }
}
