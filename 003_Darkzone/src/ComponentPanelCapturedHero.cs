/*
 * Shows one captured enemy hero as a row with portrait, rank and name, captor, level and a
 * per-second countdown to automatic release, and offers release, execute and rename actions. Init
 * stores the hero and the two shared modal panels, wires the buttons, fills the labels and starts
 * the repeating timer. The release and execute handlers run a task, and only when it succeeds do
 * they show feedback and destroy this row. Rename hands the hero and this row to the rename panel.
 */
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ComponentPanelCapturedHero : MonoBehaviour
{
    #region Translation Strings
    /// <summary>
    /// Each Translate attribute gives the display text for the localization key held in the
    /// constant below it.
    /// </summary>
    [Translate("Enemy Hero Released in : ")]
    public const string autoReleaseText = "auto_release_text";

    [Translate("Captured from ")]
    public const string capturedFromText = "captured_from_text";
    #endregion

    public Image heroPortrait;
    public Text heroNameLabel;
    public Text heroLevelLabel;
    public Text ownerLabel;
    public Text autoReleaseTimer;
    public Text underLevelInfo;
    public Slider autoReleaseSlider;
    public Button releaseButton;
    public Button renameButton;
    public Button killButton;

    private GameObject heroReleasedToast;
    private HeroRenamePanel heroRenamePanel;
    private HeroExecutionRewardPanel heroExecutionRewardPanel;
    public GameObject heroReleaseToastPrefab;
    public GameObject heroExecuteToastPrefab;

    private MeltaTro.Data.Hero hero;
    /// <summary>
    /// Total span, in the same seconds as the remaining time, against which the release slider is
    /// measured.
    /// </summary>
    private int captureTime = 172800;

    /// <summary>
    /// Call once per instance, because each call adds another listener to every button. The
    /// IsInvoking check stops the timer from being started twice.
    /// </summary>
    public void Init(MeltaTro.Data.Hero hero, HeroRenamePanel heroRenamePanel, HeroExecutionRewardPanel heroExecutionRewardPanel)
    {
        this.hero = hero;
        this.heroRenamePanel = heroRenamePanel;
        this.heroExecutionRewardPanel = heroExecutionRewardPanel;

        releaseButton.onClick.AddListener(() => ReleaseHeroOnClick());
        killButton.onClick.AddListener(() => KillHeroOnClick());
        renameButton.onClick.AddListener(() => RenameHeroOnClick());

        HeroAvatarType avatarType = hero.GetAvatar();
        heroPortrait.sprite = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName(avatarType));

        SetHeroOwner();
        SetHeroName();
        ValidateHeroLevel(hero.Level);
        heroLevelLabel.text = LanguageContext.GetScriptLanguageEntry("level_generic_text") + " " + hero.Level;


        // Calculate Release Time
        if (!IsInvoking("RefreshReleaseTimer"))
        {
            // A delay of 0 fills the countdown at once, and it then repeats every second.
            InvokeRepeating("RefreshReleaseTimer", 0, 1.0f);
        }
    }

    public void OnDisable()
    {
        
    }

    public void SetHeroOwner()
    {       
        ownerLabel.text = LanguageContext.GetScriptLanguageEntry(capturedFromText) + "<color=#ffffff>" + hero.NetworkOwnerName + "</Color>";
    }

    public void SetHeroName()
    {
        heroNameLabel.text = GetHeroName();
    }

    public string GetHeroName()
    {
        HeroRankType rank = EnumUtils.GetHeroRankPrefixFromLevel(hero.Level);
        string heroRank = MeltaTro.Scene.GameScene.GetHeroRank(rank);
        return heroRank + " " + hero.Name;
    }

    public void ValidateHeroLevel(int level)
    {
        // Level 30 is the threshold. At level 29 the warning shows and the kill button is
        // disabled, and at level 30 the warning hides and the kill button becomes primary.
        if (level < 30)
        {
            underLevelInfo.gameObject.SetActive(true);
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, killButton);
        }
        else
        {
            underLevelInfo.gameObject.SetActive(false);
            ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, killButton);
        }
    }

    /// <summary>
    /// Remaining seconds are ReturnTime minus server time. Once that is zero or less the repetition
    /// stops, but this last tick still writes the label and slider.
    /// </summary>
    private void RefreshReleaseTimer()
    {
        // Calculate Counter String
        long remainingTime = hero.ReturnTime - TimerManager.GetServerTimeSeconds();
        if (remainingTime <= 0 && IsInvoking("RefreshReleaseTimer"))
            CancelInvoke("RefreshReleaseTimer");

        autoReleaseTimer.text = LanguageContext.GetScriptLanguageEntry(autoReleaseText) + TimeUtils.GetTimeDurationText(remainingTime);
        autoReleaseSlider.value = UnityUtils.UpdateProgressSlider(captureTime, remainingTime);
    }

    private void ReleaseHeroOnClick()
    {
        // Release Hero
        BaseTask task = new HeroReleaseTask(hero);
        // On failure nothing changes and the row stays.
        if (task.Execute())
        {
            // Display toast on self-player side of release
            if (heroReleasedToast == null)
            {
                // The toast object is created once and reused when release is clicked again on
                // this row.
                heroReleasedToast = UnityEngine.Object.Instantiate(heroReleaseToastPrefab);
            }
            HostileContainmentReleaseToastPanel toast = heroReleasedToast.GetComponent<HostileContainmentReleaseToastPanel>();
            toast.Init(hero, hero.NetworkOwnerName);
            ToastAreaPanel.BeginDisplay(toast);

            // Destroy this object when refreshing to avoid release failures
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    private void KillHeroOnClick()
    {
        // Kill Hero
        BaseTask task = new HeroExecuteTask(hero);
        // Objects passed to Unity's Object.Destroy are removed at the end of the frame, so
        // GetHeroName and the panel fields still work after the Destroy call below.
        if (task.Execute())
        {
            // Remove hero from current home
            MeltaTro.Data.Player.GetCurrentHome().RemoveCapturedHero(hero);
            MeltaTro.Data.Player player = MeltaTro.Data.Player.GetCurrentPlayer();
            // Challenge points for the execution are passed the hero's level.
            player.AddChallengePoints(ChallengePoint.ExecuteHero, hero.Level);
            
            // Destroy this object when refreshing to avoid release failures
            UnityEngine.Object.Destroy(gameObject);

            // Display execution reward panel
            heroExecutionRewardPanel.Init(GetHeroName(), hero.Icon, 3);
            // The reward panel is shared from ContainmentPanel, so it is initialized fresh for
            // each execution.
            ActivityManager.Show(heroExecutionRewardPanel, PanelType.Modal, false);
        }
    }

    private void RenameHeroOnClick()
    {
        // The panel gets this row as well as the hero.
        heroRenamePanel.Init(hero, this);
        ActivityManager.Show(heroRenamePanel, PanelType.Modal, true);
    }
}
