/*
 * Shows a challenge that has not started yet as a collapsible panel that counts down to the start
 * and then animates itself away. SetEvent fills the labels from a Challenge and stores it, and
 * UpdatePanel reads that stored challenge on a once-per-second tick that OnEnable schedules and
 * OnDisable cancels. The expand button switches between a compact view and an expanded view with
 * leaderboard, description and progress bar, raising the opened or closed event. Tier prize
 * entries are rebuilt from the bracket for the player's Headquarters level each time that tab is
 * shown. When five seconds or fewer remain, ClearChallenge collapses the panel, hides its buttons
 * and, two seconds later, sets the animator's IsRemoving flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MeltaTro.Data;
using DG.Tweening;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Localization;
using UnityEngine;
using UnityEngine.UI;

public class ComponentPanelFutureChallenge : MonoBehaviour
{
    // UI CONTROLS
    [Header("Challenge Info")]
    public Image challengeFlag;
    public Image challengeIcon;
    public Text challengeTitle;
    public Text challengeType;
    public Text startTimer;
    public Text challengeDescription;

    [Header("Bracket Info")]
    public Text[] bracketRankTiersText;
    public Text[] flashBracketRankTiersText;

    [Space(10f)]
    public GameObject bracketInfoHolder;
    public GameObject flashBracketInfoHolder;

    public Text pointsLabel;
    public Text rankLabel;
    public Text leaderboardLabel;

    public Button expandedChallengePanelButton;
    public Button tierPrizesPanelButton;
    public Button leaderBoardPanelButton;

    public GameObject leaderBoardsPanel;
    public GameObject tierPrizesPanel;
    public GameObject futureChallengePanel;
    public GameObject topComponentHolder;
    public Text challengeStartText;

    public GameObject expandedComponentInfoHolder;
    public GameObject challengeTierComponent;

    public Transform challengeTierTransform;
    public GameObject expandedProgressBarContainer;

    /// <summary>
    /// Set inside ClearChallenge before its first yield, so later ticks that still see five seconds
    /// or fewer do not start the coroutine again.
    /// </summary>
    private bool animationStarted;
    public Animator animator;
    /// <summary>
    /// Raised by OnExpandComponentClick when the panel expands; the closed event below is raised
    /// when it collapses.
    /// </summary>
    public event Action ChallengeComponentOpened;
    public event Action ChallengeComponentClosed;

    // ------------------------------ PUBLIC INFO -----------------------------------------

    private List<GameObject> spawnedRewardPrefabList = new List<GameObject>();
    public EventLeaderboardPanel challengeLeaderBoardsPanel;
    private Challenge challenge;
    public Challenge Challenge
    {
        get => this.challenge;
    }

    /// <summary>
    /// True while the panel is expanded.
    /// </summary>
    [NonSerialized]
    public bool isSelected;

    public GameObject spaceHolder;
    public GameObject descriptionPanel;


    private void OnEnable()
    {  
        this.expandedChallengePanelButton.onClick.AddListener(this.OnExpandComponentClick);
        this.tierPrizesPanelButton.onClick.AddListener(this.OnTierPrizesButtonClick);
        this.leaderBoardPanelButton.onClick.AddListener(this.OnLeaderboardButtonClick);

        // Avoids scheduling a second repeating UpdatePanel while one is pending; the first tick
        // runs at once, then every second.
        if (!IsInvoking("UpdatePanel"))
        {
            InvokeRepeating("UpdatePanel", 0, 1);
        }
    }

    public void OnDisable()
    {
        // Mirrors OnEnable, so each enable and disable cycle leaves exactly one listener per
        // button.
        CancelInvoke("UpdatePanel");
        this.expandedChallengePanelButton.onClick.RemoveListener(this.OnExpandComponentClick);
        this.tierPrizesPanelButton.onClick.RemoveListener(this.OnTierPrizesButtonClick);
        this.leaderBoardPanelButton.onClick.RemoveListener(this.OnLeaderboardButtonClick);
    }

    /// <summary>
    /// Does nothing, not even storing the challenge, when there is no current player.
    /// </summary>
    public void SetEvent(Challenge challenge)
    {
        Player player = Player.GetCurrentPlayer();

        if (player == null)
        {
            return;
        }

        this.challenge = challenge;

        this.pointsLabel.text = $"{LanguageContext.GetScriptLanguageEntry("challenge_points")} --";
        this.rankLabel.text = $"{LanguageContext.GetScriptLanguageEntry("tier_text")}: --";

        this.challengeTitle.text = $"{(LanguageContext.GetServerLanguageEntry(challenge.Name))}";
        var startText = $"{LanguageContext.GetScriptLanguageEntry(TextUtils.nowText)}";

        // A start time still ahead of server time shows a countdown; otherwise the "now" entry
        // stays.
        if (challenge.StartTime > TimerManager.GetServerTimeSeconds())
        {
            startText = ChallengePanel.GetChallengeStartTime(this.challenge);
        }

        this.startTimer.text = $"{LanguageContext.GetScriptLanguageEntry("challenge_starting_in")}" +
                               $"<b><color=#9AD5FEFF>{startText}" +
                               $"</color></b>";

        // The mapped ChallengeType picks both the icon sprite and the description text.
        ChallengeType challengeType = EnumUtils.GetChallengeType(challenge.Subtype);

        string iconName;
        // Alliance challenges get the blue label and alliance flag; all others get the orange
        // personal label and flag.
        if (challenge.RequireAlliance)
        {
            this.challengeType.text = $"<color=" +
                                      $"#50D8FFFF>" +
                                      $"{LanguageContext.GetScriptLanguageEntry("alliance")}</color>";
            iconName = "challenge_flag_alliance";
        }
        else
        {
            this.challengeType.text = $"<color=#" +
                                      $"FFAC4BFF>" +
                                      $"{LanguageContext.GetScriptLanguageEntry("personal")}</color>";
            iconName = "challenge_flag_personal";
        }

        this.challengeFlag.sprite = ResourceManager.GetChallengeIconSpriteResource(iconName);
        this.challengeIcon.sprite = SpriteUtils.GetSprite(challengeType);

        this.challengeDescription.text = ChallengeDescriptions.Instance.GetChallengeType(challengeType);

        var hq = player.GetHome().GetStructureByBuildingType(StructureType.Headquarters);
        // The bracket, and so its tier count, depends on the Headquarters level.
        var bracket = challenge.GetChallengeBracket(hq.Level);

        int tiersBracketCount = bracket.tiers.Count;

        // Exactly three tiers selects the flash layout; any other count uses the regular one. Only
        // one holder is switched on here.
        if (tiersBracketCount == 3)
            this.flashBracketInfoHolder.SetActive(true);
        else
            this.bracketInfoHolder.SetActive(true);
    }

    //  --------------------- UPDATE PANEL ------------------------
    private void UpdatePanel()
    {
        // Stops the tick when this object itself is inactive.
        if (this.gameObject.activeSelf)
        {
            var startText = $"{LanguageContext.GetScriptLanguageEntry(TextUtils.nowText)}";
            // For example, StartTime 1000 and server time 996 give timeLeft 4, which is within
            // five seconds, so ClearChallenge starts.
            long timeLeft = this.challenge.StartTime - TimerManager.GetServerTimeSeconds();

            // We're on a challenge after registration, but before it activates
            if (this.challenge.StartTime > TimerManager.GetServerTimeSeconds())
            {
                startText = ChallengePanel.GetChallengeStartTime(this.challenge);

                // Trigger Animation to turn on Active Challenge
                if (timeLeft <= 5 && !animationStarted)
                {
                    expandedChallengePanelButton.interactable = false;
                    StartCoroutine(nameof(ClearChallenge));
                }
            }
            // The Challenge has begun, so we just want to stop updating this
            else
            {
                // Once the start time is reached the countdown stops; this last pass writes the
                // "now" text.
                CancelInvoke("UpdatePanel");
            }

            this.startTimer.text = $"{LanguageContext.GetScriptLanguageEntry("challenge_starting_in")}" +
                                   $"<b><color=#9AD5FEFF>{startText}" +
                                   $"</color></b>";
        }
        else
        {
            CancelInvoke("UpdatePanel");
        }
    }

    /// <summary>
    /// True shows the expanded parts and hides the compact labels and spacer; false does the
    /// reverse.
    /// </summary>
    private void SwapActiveUI(bool setActive)
    {
        this.expandedComponentInfoHolder.SetActive(setActive);
        this.leaderBoardsPanel.SetActive(setActive);
        this.descriptionPanel.SetActive(setActive);
        this.expandedProgressBarContainer.SetActive(setActive);

        this.leaderboardLabel.gameObject.SetActive(!setActive);
        this.rankLabel.gameObject.SetActive(!setActive);
        this.pointsLabel.gameObject.SetActive(!setActive);
        this.spaceHolder.SetActive(!setActive);
    }

    private void OnExpandComponentClick()
    {
        // The description panel's visibility serves as the expanded-or-collapsed state.
        if (!this.descriptionPanel.gameObject.activeInHierarchy)
        {
            this.SwapActiveUI(true);
            this.PopulateLeaderboardPanel(this.challenge);
            this.isSelected = true;
            this.ChallengeComponentOpened?.Invoke();
        }
        else
        {
            this.SwapActiveUI(false);
            // The tier prize panel is not covered by SwapActiveUI, so collapsing hides it here as
            // well.
            this.tierPrizesPanel.SetActive(false);
            this.expandedComponentInfoHolder.SetActive(false);
            this.isSelected = false;

            this.ChallengeComponentClosed?.Invoke();
        }
    }

    public void OnLeaderboardButtonClick()
    {
        this.tierPrizesPanel.SetActive(false);
        this.leaderBoardsPanel.SetActive(true);
    }

    public void OnTierPrizesButtonClick()
    {
        this.leaderBoardsPanel.SetActive(false);
        this.tierPrizesPanel.SetActive(true);
        this.PopulateTierRewardPanel(this.challenge, this.challengeTierTransform);
    }

    public void PopulateLeaderboardPanel(Challenge challenge)
    {
        // The leaderboard component is looked up on the leaderboard button's object on every call.
        this.challengeLeaderBoardsPanel = this.leaderBoardPanelButton.gameObject.GetComponent<EventLeaderboardPanel>();
        this.challengeLeaderBoardsPanel.SetLeaderboardPanel(challenge);
    }

    private void PopulateTierRewardPanel(Challenge challenge, Transform tierTransform)
    {
        // The bracket is looked up with the Headquarters level, as in SetEvent.
        var hq = Player.GetCurrentPlayer().GetHome().GetStructureByBuildingType(StructureType.Headquarters);
        var bracket = challenge.GetChallengeBracket(hq.Level);

        int tiersBracketCount = bracket.tiers.Count;

        // Removes entries from an earlier click before new ones are made.
        UnityUtils.ClearGameObjectList(this.spawnedRewardPrefabList);

        // Three tiers use the flash setup on each entry; other counts use the regular one. The
        // loop index is passed as the tier's position.
        if (tiersBracketCount == 3)
        {
            for (int i = 0; i < tiersBracketCount; i++)
            {
                var newPanel = UnityUtils.Instantiate2D(this.challengeTierComponent, tierTransform.gameObject);
                var rewardPanel = newPanel.GetComponent<EventRewardPanel>();
                rewardPanel.SetChallengeFlash(i, bracket.tiers[i].Reward);
                this.spawnedRewardPrefabList.Add(newPanel);
            }
        }
        else
        {
            for (int i = 0; i < tiersBracketCount; i++)
            {
                var newPanel = UnityUtils.Instantiate2D(this.challengeTierComponent, tierTransform.gameObject);
                var rewardPanel = newPanel.GetComponent<EventRewardPanel>();
                rewardPanel.SetChallenge(i, bracket.tiers[i].Reward);
                this.spawnedRewardPrefabList.Add(newPanel);
            }
        }
    }

    /// <summary>
    /// Swaps the countdown header for a "challenge started" message.
    /// </summary>
    public void DisableUI()
    {
        this.topComponentHolder.gameObject.SetActive(false);
        this.challengeStartText.text = $"{LanguageContext.GetScriptLanguageEntry("challenge_started")}";
        this.challengeStartText.gameObject.SetActive(true);

    }

    public IEnumerator ClearChallenge()
    {
        // Collapsing first through the normal handler also raises the closed event and resets
        // isSelected.
        if (this.expandedComponentInfoHolder.activeInHierarchy)
        {
            this.OnExpandComponentClick();
        }

        this.DisableUI();

        this.tierPrizesPanelButton.gameObject.SetActive(false);
        this.leaderBoardPanelButton.gameObject.SetActive(false);

        // The wait below runs after the UI is already disabled, so the started message shows for
        // two seconds before the removal animation.
        this.animationStarted = true;

        yield return new WaitForSeconds(2.0f);

        this.animator.SetBool("IsRemoving", true);

    }

    /// <summary>
    /// Destroys the whole game object, not only this component.
    /// </summary>
    public void Destroy()
    {
        Destroy(this.gameObject);
    }
}
