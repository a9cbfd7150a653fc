/*
 * Drives the VIP window. It builds one clickable icon per VIP level and shows points, level,
 * progress, login streak, next daily reward and a live expiry countdown. It also opens the
 * buy-points, buy-time and level-info panels. Awake builds the icons once and subscribes to the
 * player's VIP event so point displays refresh when VIP data changes. Each enable refreshes streak
 * and reward, starts a one-second RefreshTimes loop, adds the two button listeners that OnDisable
 * removes, and snaps the icon strip to the current level at frame end. OnVipButtonClick opens or
 * closes the window through ActivityManager.
 */
using System.Collections;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using System;
using BelsaNex.ClientFramework.Time;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;

public class VipPanel : WindowPanel
{
    #region Customize Class Scope Variables
    // Headers (3)
    public Text vipLevel;
    public Image vipLevelGlow;
    public Image vipIcon;

    // Views (2)
    public GameObject vipIconPrefab;
    public Transform scrollView;

    // Buttons (1)
    public Button vipAddPointsButton;

    // Progress Bar (2)
    public Slider vipProgressSlider;
    public Text vipProgressText;

    // Daily Reward (1)
    public Text nextDailyRewardQuantity;

    // Scroll Bar (6)
    public Scrollbar vipLevelIconScrollbar;
    public Image leftArrow;
    public Button leftArrowButton;
    public Image rightArrow;
    public Button rightArrowButton;
    public ScrollRect scrollRect;

    // Time (5)
    public Text vipStatus;
    public Text vipTimeRemaining;
    public Text currentVipPoints;
    public Button addVipTime;
    public Text vipLoginStreak;

    // Scripts (3)
    public VipLevelInfoPanel vipLevelInfoPanelScript;
    public VipBuyPointsPanel vipBuyPointsPanelScript;
    public VipBuyTimePanel vipBuyTimePanelScript;
    #endregion

    #region Global Variables
    [Translate("VIP STATUS")]
    public const string vipStatusString = "vip_vip_status";

    [Translate("VIP ACTIVE!")]
    public const string vipActiveString = "vip_vip_active";

    [Translate("VIP EXPIRED")]
    public const string vipExpiredString = "vip_vip_expired";

    [Translate("Add Time")]
    public const string addTimeString = "vip_add_time";

    [Translate("ACTIVATE VIP!")]
    public const string activateVipString = "vip_activate_vip";

    [Translate("EXPIRED")]
    public const string expiredString = "vip_expired";

    //List of Vip Icons shown on scrollbar
    private List<VipIcon> vipIconList = new List<VipIcon>();

    /// <summary>
    /// Holds the VIP state last drawn by PopulateVipTimeRemaining. It starts false to match the
    /// expired text set in Awake, so buttons and rank label are redrawn only when the state flips.
    /// </summary>
    private bool currentlyActive;
    #endregion

    #region Unity Events
    public void Awake()
    {
        vipStatus.text = LanguageContext.GetScriptLanguageEntry(vipStatusString);
        vipStatus.color = TextUtils.inactiveColor;

        // The panel starts out expired; the first tick that finds time left switches it to the
        // active display.
        vipTimeRemaining.text = "<color=#FFFFFF>" + LanguageContext.GetScriptLanguageEntry(expiredString) + "</color>";

        PlayerEvents events = PlayerEvents.Get();
        if (events != null) {
            // Subscribed in Awake rather than OnEnable, so OnDisable leaves this subscription in
            // place.
            events.VipEvent += OnVipChangedEvent;
        }
        // Awake runs before the first OnEnable, so the icons exist before any enable-time refresh.
        SetupVipIcons();
    }

    private void OnEnable()
    {
        PopulateLoginStreakField();
        PopulateNextDailyReward();

        if (!IsInvoking("RefreshTimes")) {
            // The first repeat comes after one second; the direct RefreshTimes call below covers
            // the moment of enabling.
            InvokeRepeating("RefreshTimes", 1, 1);
        }

        // Added on each enable and removed in OnDisable, which keeps one listener per button
        // across reopenings.
        vipAddPointsButton.onClick.AddListener(OnVipBuyPointsClick);
        addVipTime.onClick.AddListener(OnVipBuyTimeClick);
        
        SetupVipPointsButton();
        RefreshTimes();
        // Run as a coroutine so the scroll position is set at end of frame rather than during
        // enable.
        StartCoroutine(SnapScrollRect());
    }

    private void SetupVipIcons()
    {
        Player player = Player.GetCurrentPlayer();

        int maxLevel = player.GetVipLevels().Count;
        // Creates maxLevel - 1 icons labelled from 1, so 11 level entries give icons for levels 1
        // to 10. Each click lambda captures its own level, because level is declared inside the
        // loop.
        for (int i = 0; i < maxLevel - 1; i++)
        {
            int level = i + 1;

            GameObject vipIconObject = UnityUtils.InstantiateFromPrefab(this.vipIconPrefab, scrollView);

            Button vipIconButton = vipIconObject.GetComponent<Button>();
            vipIconButton.onClick.AddListener(() => OnVipIconClick(level));

            vipIconList.Add(vipIconObject.GetComponent<VipIcon>());
        }

        RefreshVipPointDisplays();

        vipLevelIconScrollbar.onValueChanged.AddListener((float value) => OnScrollbarValueChange(value));

        leftArrowButton.onClick.AddListener(ClickLeft);
        rightArrowButton.onClick.AddListener(ClickRight);
    }
    
    private void OnDisable()
    {
        if (IsInvoking("RefreshTimes"))
        {
            CancelInvoke("RefreshTimes");
        }

        vipAddPointsButton.onClick.RemoveListener(OnVipBuyPointsClick);
        addVipTime.onClick.RemoveListener(OnVipBuyTimeClick);
    }
    #endregion

    #region Button Actions
    private void OnScrollbarValueChange(float value)
    {
        // Within a thousandth of either end the arrow pointing past that end is greyed and made
        // non-interactable: the left arrow below 0.001, the right arrow above 0.999.
        leftArrow.color = value < 0.001f ? TextUtils.inactiveColor : Color.white;
        leftArrowButton.interactable = value >= 0.001f;
        
        rightArrow.color = value > 0.999f ? TextUtils.inactiveColor : Color.white;
        rightArrowButton.interactable = value <= 0.999f;
    }

    private void SetupVipPointsButton()
    {
        Player player = Player.GetCurrentPlayer();

        // At the top VIP level the add-points button takes the disabled style.
        if (player.IsAtMaxVipLevel()) {
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, vipAddPointsButton);
        }
        else {
            ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, vipAddPointsButton);
        }
    }
    #endregion

    #region Update Methods

    private void ClickLeft()
    {
        // Each arrow click moves the scrollbar a tenth of its range, and the value change fires
        // OnScrollbarValueChange, which updates the arrow states.
        vipLevelIconScrollbar.value -= 0.1f;
    }

    private void ClickRight()
    {
        vipLevelIconScrollbar.value += 0.1f;
    }

    private void OnVipChangedEvent(System.Object sender, System.EventArgs e)
    {
        RefreshVipPointDisplays();
    }

    public virtual IEnumerator SnapScrollRect()
    {
        yield return UnityUtils.WaitEndOfFrame;

        Player player = Player.GetCurrentPlayer();
        int currentLevel = player.GetDisplayVipLevel();

        if ((scrollRect != null) && (currentLevel > 1))
        {
            int maxLevel = player.GetVipLevels().Count;
            // Maps the level onto the strip. For example, level 5 of 11 gives 4 / 10 = 0.4, which
            // is set as y = 0.6 because the vertical position runs the other way. Level 1 snaps to
            // zero.
            float scrollPos = ((float)(currentLevel - 1)) / (maxLevel - 1);
            scrollRect.normalizedPosition = new Vector2 { y = 1 - scrollPos }; // scroll rect's direction is top to bottom
        }
        else {
            scrollRect.normalizedPosition = Vector2.zero;
        }
    }

    private void RefreshVipPointDisplays()
    {
        Player player = Player.GetCurrentPlayer();
        // Without a current player no display is touched.
        if (player == null) {
            return;
        }

        PopulateCurrentVipPoints(player);
        PopulateLevelTextField(player);
        PopulateVipExperienceSlider(player);
        UpdateVipLevelSprites(player);
    }

    private void RefreshTimes()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null) {
            return;
        }

        PopulateVipTimeRemaining(player);
    }

    private void PopulateCurrentVipPoints(Player player)
    {
        currentVipPoints.text = TextUtils.DisplayShortenedValue(player.VipPoints);
    }

    private void PopulateLevelTextField(Player player)
    {
        vipLevel.text = player.GetDisplayVipLevel().ToString();
    }
    
    private void PopulateLoginStreakField()
    {
        Player player = Player.GetCurrentPlayer();

        vipLoginStreak.text = player.GetCounterQuantity(Counter.ConsecutiveVIPPoints).ToString();
    }

    private void PopulateVipExperienceSlider(Player player)
    {
        vipProgressSlider.value = CalculateVipSliderValue(player);

        // Progress is shown by the slider only; the text is hidden on every refresh.
        vipProgressText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Treats each level as a slot 0.05 wide: (level - 1) * 0.05, plus points / gap * 0.05, plus
    /// half a slot. For example, level 3 with 50 points and a 100-point gap to level 4 gives 0.1 +
    /// 0.025 + 0.025 = 0.15. At max level it returns 1.
    /// </summary>
    private float CalculateVipSliderValue(Player player)
    {
        if (player.IsAtMaxVipLevel())
        {
            return 1f;
        }

        VipLevel currentVipLevel = player.GetCurrentDisplayVipLevel();
        long minPoints = currentVipLevel.PointsRequired;
        long currentVipPoints = player.GetCurrentVipPoints();

        // This reads the next level's threshold; the max-level case has already returned 1 above.
        long maxPoints = player.GetVipLevelAt(player.GetDisplayVipLevel() + 1).PointsRequired;

        //calculate the range of points to go from this level to the next level
        long pointDiff = maxPoints - minPoints;
        //get the ratio of the current points to the max points
        float ratioBetweenPoints = (float)currentVipPoints / pointDiff;

        //based on where were at theoretically, the amount of the distance to suble
        float totalAmount = ((player.GetDisplayVipLevel() - 1) * 0.05f) + (ratioBetweenPoints * 0.05f) + (0.05f / 2f);
        
        //actually sits on the slot/vertical line that's displayed in the UI! yay
        return totalAmount;
    }

    private void UpdateVIPRankLabel(bool vipActive)
    {
        vipLevelGlow.gameObject.SetActive(vipActive);
        vipIcon.color = vipActive ? TextUtils.oddColor : TextUtils.evenColor;

        // A pale yellow is used for the level number while VIP is active; otherwise it is white.
        Color yellow = new Color(1f, 0.9686f, 0.8275f);

        vipLevel.color = vipActive ? yellow : Color.white;
    }

    private void UpdateButtons(bool vipActive)
    {
        // The label is looked up among the add-time button's children; without a Text child it
        // stays as it is.
        Text buttonLabel = addVipTime.gameObject.GetComponentInChildren<Text>();
        if (buttonLabel != null) {
            buttonLabel.text = vipActive ? LanguageContext.GetScriptLanguageEntry(addTimeString) : LanguageContext.GetScriptLanguageEntry(activateVipString);
        }
    }

    private void PopulateVipTimeRemaining(Player player)
    {
        // Seconds until VIP expires; zero or less counts as expired.
        long timeRemaining = player.VipExpireTime - TimerManager.GetServerTimeSeconds();
        
        if (timeRemaining <= 0) {
            // The expired texts, buttons and rank label are reapplied only on the change from
            // active, not on every tick.
            if (currentlyActive) {
                vipStatus.text = LanguageContext.GetScriptLanguageEntry(vipStatusString);
                vipStatus.color = TextUtils.inactiveColor;
                vipTimeRemaining.text = "<color=#FFFFFF>" + LanguageContext.GetScriptLanguageEntry(expiredString) + "</color>";
                UpdateButtons(false);
                UpdateVIPRankLabel(false);
                currentlyActive = false;
            }
            return;
        }
        
        TimeSpan t = TimeSpan.FromSeconds(timeRemaining);
        
        // Days are folded into hours, so 90061 seconds (1 day, 1 h, 1 min, 1 s) shows as 25:01:01.
        string formatedString = string.Format("{0:D2}:{1:D2}:{2:D2}", (t.Hours + (t.Days * 24)), t.Minutes, t.Seconds);
        vipStatus.text = LanguageContext.GetScriptLanguageEntry(vipActiveString);
        vipStatus.color = TextUtils.orangeColor;
        vipTimeRemaining.text = "<b><color=#9AD5FE>" + formatedString + "</color></b>";
        // Status and countdown are rewritten each tick, but buttons and rank label change only
        // when VIP turns active.
        if (!currentlyActive) {
            UpdateButtons(true);
            UpdateVIPRankLabel(true);
            currentlyActive = true;
        }
    }

    private void PopulateNextDailyReward()
    {
        Player player = Player.GetCurrentPlayer();
        nextDailyRewardQuantity.text = player.GetPlayerVipNextDailyPoints().ToString();
    }

    private void UpdateVipLevelSprites(Player player)
    {
        int currentVipLevel = player.GetDisplayVipLevel();
        // Icon i shows level i + 1 and counts as achieved when the displayed level is at least
        // that, so level 3 marks the first three.
        for (int i = 0; i < vipIconList.Count; i++)
        {
            vipIconList[i].SetLevelLabel(i + 1);
            if (currentVipLevel >= (i + 1))
            {
                vipIconList[i].SetAchieved();
            }
            else
            {
                vipIconList[i].SetUnachieved();
            }
        }
    }
    #endregion

    #region Open/Close Methods
    private void OnVipBuyPointsClick()
    {
        vipBuyPointsPanelScript.Init();
        ActivityManager.Show(vipBuyPointsPanelScript);
    }

    private void OnVipBuyTimeClick()
    {
        vipBuyTimePanelScript.Init();
        ActivityManager.Show(vipBuyTimePanelScript);
    }

    private void OnVipIconClick(int vipLevel)
    {
        vipLevelInfoPanelScript.PopulatePanel(vipLevel);

        ActivityManager.Show(vipLevelInfoPanelScript, PanelType.REMOVE_UI_SHOW_MAINHUD);
    }

    public void OnVipButtonClick()
    {
        ButtonManager vipButtonManager = UIController.GetUIController().mainHudPanel.GetCurrentHUD().vipHUDPanel.GetComponent<ButtonManager>();

        // When neither this panel nor the level-info panel shows, the VIP tutorial is activated
        // and the panel opens. If an activity is already running, opening waits for
        // OnActivityEnded, and removing the handler before adding it keeps repeated clicks to one
        // subscription.
        if (!isActiveAndEnabled && !vipLevelInfoPanelScript.isActiveAndEnabled)
        {
            Tutorial11VIP tut = new Tutorial11VIP();
            tut.Activate();
            if (ActivityManager.HasActivity())
            {
                ActivityManager activityManager = ActivityManager.GetActivityManager();
                activityManager.LastActivityEnded -= OnActivityEnded;
                activityManager.LastActivityEnded += OnActivityEnded;
            }
            else
            {
                ActivityManager.NewActivity(this, true);
                vipButtonManager.buttonType = ButtonManager.ButtonType.WindowOpen;
            }
        }
        else if (isActiveAndEnabled || vipLevelInfoPanelScript.isActiveAndEnabled)
        {
            // Otherwise one of the two panels is open, so the activity is closed and the HUD
            // button type set to WindowClose.
            ActivityManager.Close();
            vipButtonManager.buttonType = ButtonManager.ButtonType.WindowClose;
        }
    }

    public void OnActivityEnded(IActivity source)
    {
        // If another activity has started by then, the handler stays subscribed and tries again at
        // the next end; otherwise it opens this panel and unsubscribes.
        if (ActivityManager.HasActivity()) return;

        ActivityManager.NewActivity(this, true);
        ActivityManager activityManager = ActivityManager.GetActivityManager();
        activityManager.LastActivityEnded -= OnActivityEnded;
    }

    public void OnVipButtonBackClick()
    {
        ActivityManager.Back();
    }

    public override bool BlockInput()
    {
        return true;
    }
    #endregion
}
