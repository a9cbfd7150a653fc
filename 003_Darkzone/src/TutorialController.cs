/*
 * Runs the guided tutorial flow from the player's server-side tutorial records. Each numbered
 * tutorial counts as pending while its record is missing or its step index is below its step
 * count. On each player init, UpdatePlayerTutorials starts the first pending one in a fixed order
 * as the single current tutorial. Init also plays the welcome voice and, when no tutorial runs,
 * queues the daily reward panels and counts later logins in PlayerPrefs. Tutorial, structure and
 * hero events then advance the current tutorial or open one-off panels at level milestones. Shared
 * helpers place indicators and forward mask taps to the highlighted button, and the cleanup
 * methods destroy tutorial objects and hide indicators.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Net;
using MeltaTro.Analytics;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour
{
    /// <summary>
    /// Selects which tutorial set runs. Disabled skips starting tutorials, Normal also allows
    /// tutorials 5 and 6, and Short makes the first-session check use tutorial 4. InitTutorialType
    /// overwrites any inspector value with Normal during Awake.
    /// </summary>
    public TutorialType type;

    /* World A panel | Scene: Tutorial_1_HQ_Plot_A */
    public static readonly string playerPrefAfterTutorialLogins = "AfterTutorialLogins";

    [Header("Tutorial 1")]
    public TutorialWelcomePanel tutorial1WelcomeAPanel;

    /* World B panel | Scene: Tutorial_1_HQ_Tap_Plot */
    public TutorialBaseUIPanel tutorial1WelcomeBPanel;
    public GameObject tutorial1TapHQPlot;
    public GameObject tutorial1TapBuildButton;
    public GameObject tutorial1SelectHQ;
    public GameObject tutorial1TapFree;

    /* World B panel | Scene: Tutorial_2_Farm_Tap_Plot */
    [Header("Tutorial 2")]
    public TutorialBaseUIPanel tutorial2BuildingPanel;

    public GameObject tutorial2TapFarmPlot;
    public GameObject tutorial2Objectives;
    public GameObject tutorial2TapCollectReward;

    /* World B panel | Scene: Tutorial_3_Mission_Tap_Button */
    [Header("Tutorial 3")]
    public TutorialBaseUIPanel tutorial3MissionsPanel;

    [Header("Tutorial 4")]
    public TutorialBaseUIPanel tutorial4LevelingPanel;

    public GameObject tutorial4TapAlloyRefinery;
    public GameObject tutorial4Walls;
    public GameObject tutorial4UpgradeHQ;

    /* World B panel | Scene: Tutorial_5_Home_City */
    [Header("Tutorial 5")]
    public GameObject tutorial5ResourcesAndCollectionPanel;

    /* World B panel | Scene: Tutorial_6_New_Barracks_Tap */
    [Header("Tutorial 6")]
    public GameObject tutorial6BarracksPlot;

    public GameObject tutorial6TrainMarines;
    public GameObject tutorial6TapMarines;
    public GameObject tutorial6InstantTrain;

    [Header("Tutorial 7")]
    public TutorialBaseUIPanel tutorial7CommandPostPanel;

    /* World B panel | Scene: Tutorial_8_Research_LAB */
    [Header("Tutorial 8")]
    public TutorialBaseUIPanel tutorial8ResearchButtonPanel;

    public TutorialBaseClickUIPanel tutorial8ResearchCompletePanel;
    public TutorialBaseUIPanel tutorial8GiveCurrencyPanel;
    public GameObject tutorial8TapResearchActionButton;
    public GameObject tutorial8ResearchLab;
    public GameObject tutorial8OffensiveTree;
    public GameObject tutorial8SelectScouting;
    public GameObject tutorial8OpenResearchPanel;
    public GameObject tutorial8ResearchButton;

    [Header("Tutorial 9")]
    public TutorialBaseUIPanel tutorial9AlliancePanel;   //Base on CM, embassy, alliance blank

    [Header("Tutorial 10")]
    public TutorialBaseUIPanel tutorial10WorldMapPanel;   //World map 

    [Header("Tutorial 11")]
    public TutorialBaseUIPanel tutorial11VIPPanel;   //VIP

    [Header("Tutorial 12")]
    public TutorialBaseUIPanel tutorial12HangarBayPanel;  //hangabar

    [Header("Tutorial 13")]
    public TutorialBaseUIPanel tutorial13WorldandCombatPanel;  //World and combat

    [Header("Tutorial 14")]
    public TutorialBaseUIPanel tutorial14FactoryPanel;   //Factory

    [Header("Tutorial 15")]
    public TutorialBaseUIPanel tutorial15OperationsPanel;   //Operations

    [Header("Tutorial 16")]
    public TutorialBaseUIPanel tutorial16SatelliteUplinkPanel;   //SatelliteUplink

    [Header("Tutorial 17")]
    public TutorialBaseUIPanel tutorial17MedicalBayPanel;   //Medical Bay

    [Header("Tutorial 18")]
    public TutorialBaseUIPanel tutorial18GlobalNetworkPanel;   //Global Network

    [Header("Tutorial 19")]
    public TutorialBaseUIPanel tutorial19HostileContainmentPanel;   //Hostile Containment

    [Header("Tutorial 20")]
    public TutorialBaseUIPanel tutorial20EngineeringPanel;   //Engineering

    [Header("Tutorial 21")]
    public TutorialBaseUIPanel tutorial21SecurityStationsPanel;   //Security Station

    [Header("Tutorial 22")]
    public TutorialCharacterNamePanel tutorial22CharacterNamePanel;   //Character Naming

    [Header("Tutorial 23")]
    public TutorialGameplayTipsPanel tutorial23GameplayTipsPanel;   //Gameplay tips

    [Header("Tutorial 24")]
    public TutorialHeroEditPanel tutorial24HeroEditPanel;   //Character Avatars

    [Header("Tutorial 25")]
    public TutorialLinkAccountPanel tutorial25LinkAccountPanel;   //Link Accounts

    [Header("Tutorial 26")]
    public TutorialMissionsPanel tutorial26MissionsPanel;  //Missions

    [Header("Tutorial 27")]
    public TutorialBuildOutpostPanel tutorial27BuildOutpostPanel; // Build Outpost 

    [Header("Tutorial 28 - Mailing List")]
    public TutorialMailingListPanel tutorial28MailingListPanel; // Mailing list

    [Header("Tutorial 29 - No Region Transfer")]
    public TutorialBaseUIPanel tutorial29NoRegionTransferPanel; // No region transfer

    [Header("Tutorial 30 - Hero Capture")]
    public TutorialBaseUIPanel tutorial30HeroCapturePanel; // Hero Capture

    [Header("Tutorial 31 - Hero Execute")]
    public TutorialBaseUIPanel tutorial31HeroExecutePanel; // Hero Execute

    [Header("Tutorial Finished")]
    public TutorialBaseUIPanel tutorialFinishedPanel;

    [Header("Incoming Transmission")]
    public TutorialBaseUIPanel recommendedDirectionPanel;

    /* World B panel */
    public TutorialSelectPlotWorldCanvas tutorialSelectPlotWorldCanvas;

    /* World A Canvas */
    public TutorialCompletePanel tutorialCompletePanel;

    /* Indicators */
    public GameObject mainButtonIndicator;

    public GameObject vipButtonIndicator;
    public GameObject structureSelectIndicatorRight;
    public GameObject structureSelectIndicatorLeft;
    public GameObject structureSelectIndicatorAbove;
    public GameObject unitSelectIndicator;
    public GameObject buildUnitSelectIndicator;
    public GameObject buildConfirmIndicator;
    public GameObject researchTreeIndicator;
    public GameObject collectIndicator;
    public GameObject recommendedObjectiveIndicator;
    public GameObject objectiveCollectRewardIndicator;
    /// <summary>
    /// Runtime copy of objectiveCollectRewardIndicator made by
    /// DisplayObjectiveCollectRewardIndicator. A new copy destroys the previous one, and the field
    /// is excluded from serialization so the copy is never saved with the scene.
    /// </summary>
    [NonSerialized]
    public GameObject objectiveCollectRewardIndicatorInstance;

    /// <summary>
    /// The tutorial that receives TutorialEvent progress. Only SetCurrentTutorial assigns it, which
    /// keeps the event subscription and the cached progress flag in step with it.
    /// </summary>
    protected TutorialBase currentTutorial;

    /* Tutorial Overlay */
    public TutorialOverlay tutorialOverlay;
    public GameObject tutorialMask;
    public GameObject tutorialSpotlight;
    public GameObject tutorialBackground;
    public GameObject tutorialBlock;
    /// <summary>
    /// Button on the mask layer. Several methods replace its listeners so that a tap on the mask is
    /// forwarded as a pointer click to the highlighted target.
    /// </summary>
    public Button tutorialMaskButton;
    /// <summary>
    /// Its sizeDelta converts viewport coordinates into anchored canvas coordinates in
    /// SetOverlayToScreenPosition.
    /// </summary>
    public RectTransform canvasRectTransform;

    /// <summary>
    /// Set in Awake and true when the first tutorial of the selected type is still pending. It
    /// chooses the welcome versus welcome-back voice and starts first-session tracking.
    /// </summary>
    private bool initialSession;
    /// <summary>
    /// Cached result of ShouldTutorialBeInProgress, recomputed whenever the current tutorial
    /// changes. IsTutorialInProgress lets a completed current tutorial override it with false.
    /// </summary>
    private bool tutorialInProgress;
    /// <summary>
    /// Hero level seen at the last init or level-up, or -1 without a hero. OnHeroEvent compares
    /// against it so the level 20 and level 30 panels fire once per crossing.
    /// </summary>
    private int heroOldLevel;

    public void Awake()
    {
        // Runs before the subscriptions because it fixes type and the cached flags that Init reads
        // when PlayerInitEvent fires.
        InitTutorialType();

        GameSession session = GameSession.GetCurrentSession();
        if (session != null)
        {
            // Init is reached only through this event, so the controller does nothing with the
            // player until the session reports the player as initialized.
            session.PlayerInitEvent += OnPlayerInitEvent;
        }

        // The desync handler stays attached until OnDisable and wipes all tutorial state whenever
        // the network helper reports a desync.
        GameManager.GetNetworkHandlerHelper().DesyncEvent += OnDesync;
    }


    /// <summary>
    /// Only the activity and desync handlers are detached here. The PlayerEvents handlers are
    /// detached in OnDestroy, OnApplicationQuit and, for TutorialEvent, when the current tutorial is cleared.
    /// </summary>
    public void OnDisable()
    {
        ActivityManager activityManager = ActivityManager.GetActivityManager();
        activityManager.LastActivityEnded -= OnActivityEndedDailyReward;
        activityManager.LastActivityEnded -= OnActivityEndedDailyRewardGuide;
        NetworkHandler helper = GameManager.GetNetworkHandlerHelper();
        if (helper != null)
        {
            helper.DesyncEvent -= OnDesync;
        }
    }

    /// <summary>
    /// Mirrors the PlayerEvents detachment in OnDestroy and also drops any still-pending daily
    /// reward handlers, checking each source for null first.
    /// </summary>
    public void OnApplicationQuit()
    {    
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            playerEvents.TutorialEvent -= OnTutorialEvent;
            playerEvents.StructureEvent -= OnStructureEvent;
            playerEvents.HeroEvent -= OnHeroEvent;
        }

        ActivityManager activityManager = ActivityManager.GetActivityManager();
        if (activityManager != null)
        {
            activityManager.LastActivityEnded -= OnActivityEndedDailyReward;
            activityManager.LastActivityEnded -= OnActivityEndedDailyRewardGuide;
        }
    }

    private void OnDesync(object sender, EventArgs e)
    {
        // A desync discards everything. The overlay is hidden, scene tutorial objects are
        // destroyed, the current tutorial and its TutorialEvent subscription are dropped, and the
        // cached flag is forced to false instead of recomputed.
        UpdateTutorialOverlay(false, false, false, false);
        CleanupTutorialUI();
        SetCurrentTutorial(null);
        tutorialInProgress = false;
    }

    /// <summary>
    /// PlayerInitEvent is detached only here, not in OnDisable, so a disabled controller still
    /// reruns Init when the player initializes again.
    /// </summary>
    public void OnDestroy()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            playerEvents.TutorialEvent -= OnTutorialEvent;
            playerEvents.StructureEvent -= OnStructureEvent;
            playerEvents.HeroEvent -= OnHeroEvent;
        }

        GameSession session = GameSession.GetCurrentSession();
        if (session != null)
        {
            session.PlayerInitEvent -= OnPlayerInitEvent;
        }
    }

    public void Start()
    {
    }

    private void InitTutorialType()
    {
        // Type is forced to Normal here, so IsFirstTutorialActive on the next line takes its
        // Normal branch and initialSession ends up meaning tutorial 6 is still pending.
        type = TutorialType.Normal;
        initialSession = IsFirstTutorialActive();
        tutorialInProgress = ShouldTutorialBeInProgress(Player.GetCurrentPlayer());
    }

    public void Init()
    {
        Player player = Player.GetCurrentPlayer();



        // attach to PlayerEvents
        PlayerEvents playerEvents = PlayerEvents.Get();
        // Init runs from PlayerInitEvent, so any earlier subscription is removed first to keep a
        // single handler across repeated init events.
        playerEvents.StructureEvent -= OnStructureEvent;
        playerEvents.HeroEvent -= OnHeroEvent;
        playerEvents.StructureEvent += OnStructureEvent;
        playerEvents.HeroEvent += OnHeroEvent;

        // Each init starts with the overlay, spotlight and mask hidden, so no highlight from an
        // earlier init survives.
        UpdateTutorialOverlay(false, false, false, false);


        // Baseline for the hero milestone checks, read right after the hero handler is attached so
        // level-ups compare against the level at init.
        heroOldLevel = GetHeroLevel();

        if (type != TutorialType.Disabled)
        {
            // This may start a tutorial, which recomputes tutorialInProgress through
            // SetCurrentTutorial before IsTutorialInProgress is checked below.
            UpdatePlayerTutorials(player);
        }

        if (initialSession)
        {            
            SoundManager.instance.PlayWelcomeToDarkzoneVoiceFX();
            StartCoroutine(AnalyticsManager.instance.FirstSessionTracker()); // Track if first session.
        }
        else
        {
            SoundManager.instance.PlayWelcomeBackVoiceFX();
        }
        
        UIController uiController = UIController.GetUIController();               

        // The daily reward, naming, account-link and login-count logic runs only when no tutorial
        // is in progress, so these panels never compete with tutorial steps.
        if (!IsTutorialInProgress())
        {
            if (player.CanOpenDailyRewardPanel())
            {
                DailyRewardPanel dailyRewardPanel = uiController.mainHudPanel.dailyRewardPanel;
                // If another activity is open, showing is deferred to OnActivityEndedDailyReward,
                // which waits until no activity remains. Otherwise the panel is filled with
                // today's reward and opened as a new activity at once.
                if (ActivityManager.HasActivity())
                {
                    ActivityManager activityManager = ActivityManager.GetActivityManager();
                    activityManager.LastActivityEnded += OnActivityEndedDailyReward;
                }
                else
                {
                    dailyRewardPanel.Show(player.GetDailyReward());
                    ActivityManager.NewActivity(dailyRewardPanel);
                }

                DailyRewardGuidePanel dailyRewardGuidePanel = uiController.mainHudPanel.dailyRewardGuidePanel;
                // Checked again after the reward panel. Once the reward panel has been opened as
                // an activity, this check hands the guide panel to
                // OnActivityEndedDailyRewardGuide, so the guide follows the reward instead of
                // opening over it.
                if (ActivityManager.HasActivity())
                {
                    ActivityManager activityManager = ActivityManager.GetActivityManager();
                    activityManager.LastActivityEnded += OnActivityEndedDailyRewardGuide;
                }
                else
                {
                    ActivityManager.NewActivity(dailyRewardGuidePanel);
                }
            }

            // The shard booster panel is prepared only when the player may open it and also has a
            // bonus reward to collect.
            if (player.CanOpenDailyBoosterPanel() && player != null && player.CanCollectBonusReward())
            {
                uiController.mainHudPanel.dailyShardBoosterRewardPanel.Init();
            }

            // The checks below use the stored value before the increment at the end. Stored 5 or
            // 15 opens the naming panel, 20 may open account linking, 10, 20 and 30 send login
            // analytics, and the value is then saved plus one.
            int afterTutorialLogins = PlayerPrefs.GetInt(playerPrefAfterTutorialLogins, 0);
            if (afterTutorialLogins == 5 || afterTutorialLogins == 15)
            {
                tutorial22CharacterNamePanel.Show();
            }


            // Only show the account linking panel if they have no links, and are on respective platform to link
            bool googlePlayAccountConnected = player.GooglePlayId != null;
            bool gameCenterAccountConnected = player.GameCenterId != null;
            bool facebookAccountConnected = player.FacebookId != null;
            bool steamAccountConnected = player.SteamId != null;

            bool hasAnAccountConnected = false;

            // Which providers count depends on the resolution mode. PC mode accepts Google Play,
            // Facebook or Steam ids, and other modes accept Google Play, Game Center or Facebook
            // ids. Any non-null id counts as linked.
            if (UIController.GetUIController().GetResolutionMode() == UIResolutionMode.PC)
            {
                if (googlePlayAccountConnected || facebookAccountConnected || steamAccountConnected)
                {
                    hasAnAccountConnected = true;
                }
            }
            else
            {
                if (googlePlayAccountConnected || gameCenterAccountConnected || facebookAccountConnected)
                {
                    hasAnAccountConnected = true;
                }
            }

            if (!hasAnAccountConnected)
            {
                // Account linking is offered only at stored count 20, so this path shows it to an
                // unlinked player at most once.
                if (afterTutorialLogins == 20)
                {
                    tutorial25LinkAccountPanel.Show();
                }
            }

            if (afterTutorialLogins == 10)
            {
                UAManager.SendAdjustEvent(AdjustToken.logins10);
            }    
            else if (afterTutorialLogins == 20)
            {
                UAManager.SendAdjustEvent(AdjustToken.logins20);
            }
            else if (afterTutorialLogins == 30)
            {
                UAManager.SendAdjustEvent(AdjustToken.logins30);

                // The Facebook event is sent only if the SDK is initialized. The days-logged-in
                // value comes from the daily reward panel's PlayerPrefs key, with 1 as the
                // fallback.
                if (Facebook.Unity.FB.IsInitialized)
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    int daysLoggedIn = PlayerPrefs.GetInt(DailyRewardPanel.playerPrefDaysLoggedIn, 1);
                    parameters["days_logged_in"] = daysLoggedIn;
                    Facebook.Unity.FB.LogAppEvent("30_logins", daysLoggedIn, parameters);
                }
            }

            // Incrementing stops once the stored value reaches 31, so none of the milestones above
            // match again. Example: stored 30 sends the 30-login events and saves 31, and every
            // later init reads 31 and leaves it.
            if (afterTutorialLogins < 31)
            {
                PlayerPrefs.SetInt(playerPrefAfterTutorialLogins, afterTutorialLogins + 1);
            }
        }

        // While a tutorial runs, the input block object is shown. Otherwise every scene tutorial
        // object is destroyed, so a later init in this scene cannot bring them back.
        if (type != TutorialType.Disabled && IsTutorialInProgress())
        {
            if (tutorialBlock != null)
            {
                tutorialBlock.SetActive(true);
            }
        }
        else
        {
            CleanupTutorialUI();
        }
    }

    /// <summary>
    /// Uses the player's hero, falling back to the hero held by an enemy, and returns -1 when
    /// neither exists. -1 is below both milestones, so the first level-up past 20 still counts as a
    /// crossing.
    /// </summary>
    private int GetHeroLevel()
    {
        Player player = Player.GetCurrentPlayer();
        Hero hero = player.GetHero();
        if (hero == null)
        {
            hero = player.GetHeroCapturedByEnemy();
        }

        return hero == null ? -1 : hero.Level;
    }

    /// <summary>
    /// Returns true at the first pending tutorial among 1, 2, 4, 5, 6 and 8, in that order.
    /// Tutorial 29 is not checked here. ValidateTutorial8 can send a completion task, so calling
    /// this can also issue that server task.
    /// </summary>
    public static bool ShouldTutorialBeInProgress(Player player)
    {
        if (player == null)
        {
            return false;
        }


        if (ValidateTutorial1(player))
        {
            return true;
        }

        if (ValidateTutorial2(player))
        {
            return true;
        }

     
        if (ValidateTutorial4(player))
        {
            return true;
        }

        if (ValidateTutorial5(player))
        {
            return true;
        }

        if (ValidateTutorial6(player))
        {
            return true;
        }

        if (ValidateTutorial8(player))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Deferred opener for the guide panel. It stays subscribed through each LastActivityEnded
    /// until no activity remains and a UI controller exists, then unsubscribes before opening the
    /// panel so it fires at most once.
    /// </summary>
    public void OnActivityEndedDailyRewardGuide(IActivity source)
    {
        if (ActivityManager.HasActivity())
        {
            return;
        }

        if (UIController.GetUIController() == null)
        {
            return;
        }

        ActivityManager activityManager = ActivityManager.GetActivityManager();
        activityManager.LastActivityEnded -= OnActivityEndedDailyRewardGuide;

        DailyRewardGuidePanel dailyRewardGuidePanel = UIController.GetUIController().mainHudPanel.dailyRewardGuidePanel;
        ActivityManager.NewActivity(dailyRewardGuidePanel);
    }

    /// <summary>
    /// Uses the same deferral pattern as the guide handler, plus a player check because the reward
    /// content comes from the current player. It unsubscribes before showing, so a later activity
    /// end does not reopen the panel.
    /// </summary>
    public void OnActivityEndedDailyReward(IActivity source)
    {
        if (ActivityManager.HasActivity())
        {
            return;
        }

        if (UIController.GetUIController() == null)
        {
            return;
        }

        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }

        ActivityManager activityManager = ActivityManager.GetActivityManager();
        activityManager.LastActivityEnded -= OnActivityEndedDailyReward;

        DailyRewardPanel dailyRewardPanel = UIController.GetUIController().mainHudPanel.dailyRewardPanel;
        dailyRewardPanel.Show(player.GetDailyReward());
        ActivityManager.NewActivity(dailyRewardPanel);
    }

    /// <summary>
    /// Starts at most one tutorial: the first pending one in the order 1, 2, 4, 5, 6, 8, 29, with 5
    /// and 6 skipped unless type is Normal. Example: with 1 and 2 finished and both 4 and 8
    /// pending, only tutorial 4 starts.
    /// </summary>
    public void UpdatePlayerTutorials(Player player)
    {
        if (ValidateTutorial1(player))
        {
            StartTutorial1(player);
        }
        else if (ValidateTutorial2(player))
        {
            StartTutorial2(player);
        }
        else if (ValidateTutorial4(player))
        {
            StartTutorial4(player);
        }
        else if (ValidateTutorial5(player) && type == TutorialType.Normal)
        {
            StartTutorial5(player);
        }
        else if (ValidateTutorial6(player) && type == TutorialType.Normal)
        {
            StartTutorial6(player);
        }
        else if (ValidateTutorial8(player))
        {
            StartTutorial8(player);
        }
        else if (ValidateTutorial29(player))
        {
            StartTutorial29(player);
        }
    }

    private void OnTutorialEvent(object sender, EventArgs e)
    {
        // The `as` cast yields null when the event carries some other EventArgs type. Events are
        // ignored once the current tutorial reports itself complete.
        TutorialEventArgs args = e as TutorialEventArgs;
        if (currentTutorial != null && !currentTutorial.IsComplete())
        {
            currentTutorial.Progress(args);
        }
    }

    private void OnPlayerInitEvent(object sender, EventArgs e)
    {
        // Every player init event reruns Init in full, not just the first one.
        Init();
    }

    public TutorialBase GetCurrentTutorial()
    {
        return currentTutorial;
    }

    /// <summary>
    /// Swaps the current tutorial. The old one is deactivated first, and the new one is activated
    /// only after the field holds it. The progress flag is recomputed at the end from the server
    /// records.
    /// </summary>
    protected void SetCurrentTutorial(TutorialBase currentTutorial)
    {
        // True when no tutorial was current. It gates the subscription below, so replacing one
        // tutorial with another keeps a single TutorialEvent handler, and clearing to null removes
        // it.
        bool hadTutorial = this.currentTutorial == null;
        if (this.currentTutorial != null)
        {
            this.currentTutorial.SetInactive();
        }

        this.currentTutorial = currentTutorial;
        if (currentTutorial != null)
        {
            if (hadTutorial)
            {
                PlayerEvents playerEvents = PlayerEvents.Get();
                if (playerEvents != null)
                {
                    playerEvents.TutorialEvent += OnTutorialEvent;
                }
            }

            currentTutorial.Activate();
        }
        else
        {
            PlayerEvents playerEvents = PlayerEvents.Get();
            if (playerEvents != null)
            {
                playerEvents.TutorialEvent -= OnTutorialEvent;
            }
        }

        tutorialInProgress = ShouldTutorialBeInProgress(Player.GetCurrentPlayer());
    }

    /// <summary>
    /// Clears the tutorial and hides the input block without destroying any scene tutorial objects,
    /// unlike CleanupTutorialUI.
    /// </summary>
    public void EndCurrentTutorial()
    {
        SetCurrentTutorial(null);
        if (tutorialBlock != null)
        {
            tutorialBlock.SetActive(false);
        }

        tutorialInProgress = ShouldTutorialBeInProgress(Player.GetCurrentPlayer());
    }

    /// <summary>
    /// Tutorials 1, 2, 4, 5 and 6 are pending purely from their server record. Each class supplies
    /// the record name and the step list whose length marks completion.
    /// </summary>
    public static bool ValidateTutorial1(Player player)
    {
        return ValidateTutorial(player, Tutorial1NewPlayer.tutorialServerString, Tutorial1NewPlayer.serverSteps);
    }

    public static bool ValidateTutorial2(Player player)
    {
        return ValidateTutorial(player, Tutorial2MainObjective.tutorial2ServerString, Tutorial2MainObjective.serverSteps);
    }

    public static bool ValidateTutorial4(Player player)
    {
        return ValidateTutorial(player, Tutorial4LevelUpHQ.tutorial4ServerString, Tutorial4LevelUpHQ.serverSteps);
    }

    public static bool ValidateTutorial5(Player player)
    {
        return ValidateTutorial(player, Tutorial5Collection.tutorial5ServerString, Tutorial5Collection.serverSteps);
    }

    public static bool ValidateTutorial6(Player player)
    {
        return ValidateTutorial(player, Tutorial6Barracks.tutorial6ServerString, Tutorial6Barracks.serverSteps);
    }

    public static bool ValidateTutorial8(Player player)
    {
        // Tutorial 8 counts only once a research lab exists. If its record is unfinished but the
        // lab is already above level 1, a CompleteTutorialTask closes the record and false is
        // returned. Example: lab level 2 with step 0 sends completion and returns false, while lab
        // level 1 returns true.
        Structure researchLabStructure = player.GetHome().GetStructureByBuildingType(StructureType.ResearchLab);
        if (researchLabStructure != null && ValidateTutorial(player, Tutorial8ResearchLab.tutorial8ServerString, Tutorial8ResearchLab.serverSteps))
        {
            // if all steps are done and the Tutorial is still on, turn it off.
            if (researchLabStructure.Level > 1)
            {
                CompleteTutorialTask completeTutorialTask = new CompleteTutorialTask(Tutorial8ResearchLab.tutorial8ServerString, false);
                completeTutorialTask.Execute();
                return false;
            }

            return true;
        }

        return false;
    }

    public static bool ValidateTutorial29(Player player)
    {
        // Tutorial 29 is pending only while the HQ is exactly level 7 and its record is
        // unfinished. Below 7 it waits, and above 7 the record is closed with a
        // CompleteTutorialTask. Example: HQ 6 gives false, 7 gives true, and 8 sends completion
        // and gives false.
        Structure hqStructure = player.GetHome().GetStructureByBuildingType(StructureType.Headquarters);
        if (hqStructure != null && ValidateTutorial(player, Tutorial29RegionTransferWarning.tutorial29ServerString, Tutorial29RegionTransferWarning.serverSteps))
        {
            // If the HQ is below level 7, is not done.
            if (hqStructure.Level < 7)
            {
                return false;
            }

            // if all steps are done and the Tutorial is still on, turn it off.
            if (hqStructure.Level > 7)
            {
                CompleteTutorialTask completeTutorialTask = new CompleteTutorialTask(Tutorial29RegionTransferWarning.tutorial29ServerString, false);
                completeTutorialTask.Execute();
                return false;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// A tutorial is pending when the player has no record for it or its step index is below the
    /// number of server steps. Example: with three server steps, step index 2 is pending and 3 is
    /// done. A null player never has a pending tutorial.
    /// </summary>
    public static bool ValidateTutorial(Player player, string tutorialServerString, int[] serverSteps)
    {
        if (player == null)
        {
            return false;
        }

        Tutorial tutorial = player.tutorials.Get(tutorialServerString);

        // if it does not exist, assume we need to redo the tutorial.
        if (tutorial == null)
        {
            return true;
        }

        if (tutorial.GetStepIndex() < serverSteps.Length)
        {
            return true;
        }

        return false;
    }

    private void StartTutorial1(Player player)
    {
        // Only tutorial 1 reports a start to analytics, pairing with the End that Finished sends.
        AnalyticsEventsManager.Get().SendTutorial("Start");
        SetCurrentTutorial(new Tutorial1NewPlayer("new_player"));
    }

    private void StartTutorial2(Player player)
    {
        SetCurrentTutorial(new Tutorial2MainObjective("main_objective"));
    }

    private void StartTutorial4(Player player)
    {
        SetCurrentTutorial(new Tutorial4LevelUpHQ("level_up_hq"));
    }

    private void StartTutorial5(Player player)
    {
        SetCurrentTutorial(new Tutorial5Collection("collection"));
    }

    private void StartTutorial6(Player player)
    {
        SetCurrentTutorial(new Tutorial6Barracks("barracks"));
    }

    private void StartTutorial8(Player player)
    {
        SetCurrentTutorial(new Tutorial8ResearchLab("research"));
    }

    private void StartTutorial29(Player player)
    {
        SetCurrentTutorial(new Tutorial29RegionTransferWarning());
    }

    /// <summary>
    /// These overloads default to slot position 0, the standard plot offset and no world offset.
    /// </summary>
    public void DisplayTutorialSelectPlotWorldCanvas(string plotText, string theWorldDisplayString, SlotType slotType)
    {
        DisplayTutorialSelectPlotWorldCanvas(plotText, theWorldDisplayString, slotType, 0, TutorialOffsets.GetStandardPlotOffset(), Vector3.zero);
    }

    public void DisplayTutorialSelectPlotWorldCanvas(string plotText, string theWorldDisplayString, SlotType slotType, int slotPosition)
    {
        DisplayTutorialSelectPlotWorldCanvas(plotText, theWorldDisplayString, slotType, slotPosition, TutorialOffsets.GetStandardPlotOffset(), Vector3.zero);
    }


    /// <summary>
    /// Attaches the world canvas to the slot's object and chooses its text: plotText for an empty
    /// slot, or theWorldDisplayString once a structure occupies it. A null choice keeps the
    /// canvas's current text; otherwise the tag is resolved through the localization table.
    /// </summary>
    public void DisplayTutorialSelectPlotWorldCanvas(string plotText, string theWorldDisplayString, SlotType slotType, int slotPosition, Vector2 canvasOffset, Vector3 worldOffset)
    {
        SlotController slotController = SlotController.GetSlotController();
        SlotInstance slotInstance = slotController.Get(slotType, slotPosition);

        tutorialSelectPlotWorldCanvas.SetTrackedObject(slotInstance.gameObject, canvasOffset, worldOffset);
        tutorialSelectPlotWorldCanvas.gameObject.SetActive(true);



        string displayText = plotText;

        City playerCity = Player.GetCurrentPlayer().GetHome();

        Structure structure = playerCity.GetStructureBySlot(slotInstance);
        if (structure != null)
        {
            displayText = theWorldDisplayString;
        }

        if (displayText != null)
        {
            tutorialSelectPlotWorldCanvas.SetText(LanguageContext.GetScriptLanguageEntry(displayText));
        }
    }

    /// <summary>
    /// Parents the given indicator under the slot selection panel's button of that type and returns
    /// the button, so callers can spotlight it or wait on its click.
    /// </summary>
    public Button DisplayTutorialUIElementButtonIndicator(SlotButtonType slotButtonType, GameObject indicator, string theLabelDisplayString)
    {
        UIController uiController = UIController.GetUIController();
        Button button = uiController.slotSelectionPanel.GetButton(slotButtonType);
        ActivateButtonAndSetPositionAndText(button.gameObject, indicator);
        return button;
    }

    /// <summary>
    /// Touches only the three shared structure select objects. Objects returned by
    /// DisplayTutorialUIElementStructureSelectIndicator are left to their callers.
    /// </summary>
    public void DisableStructureSelectIndicators()
    {
        if (structureSelectIndicatorRight.activeSelf)
        {
            structureSelectIndicatorRight.SetActive(false);
        }

        if (structureSelectIndicatorLeft.activeSelf)
        {
            structureSelectIndicatorLeft.SetActive(false);
        }

        if (structureSelectIndicatorAbove.activeSelf)
        {
            structureSelectIndicatorAbove.SetActive(false);
        }
    }

    /// <summary>
    /// Build and Upgrade prompts share mainButtonIndicator, so showing one moves the indicator off
    /// the other button. The free-finish prompt uses vipButtonIndicator instead.
    /// </summary>
    public Button DisplayTapSlotButtonPrompt(string textTag)
    {
        return DisplayTutorialUIElementButtonIndicator(SlotButtonType.Build, mainButtonIndicator, textTag);
    }

    public Button DisplayTapSlotFreeButtonPrompt(string textTag)
    {
        return DisplayTutorialUIElementButtonIndicator(SlotButtonType.VipComplete, vipButtonIndicator, textTag);
    }

    public Button DisplayTapUpgradeButtonPrompt(string textTag)
    {
        return DisplayTutorialUIElementButtonIndicator(SlotButtonType.Upgrade, mainButtonIndicator, textTag);
    }

    /// <summary>
    /// Searches the mission panel's rows for the one matching the objective's subtype and level. It
    /// replaces any earlier reward indicator copy with a fresh one on that row's collect button and
    /// returns the button, or returns null and creates nothing when no row matches.
    /// </summary>
    public GameObject DisplayObjectiveCollectRewardIndicator(Objective objective, int objectiveLevel, string theLabelDisplayString)
    {
        MainHUDPanel mainHUDPanel = UIController.GetUIController().mainHudPanel;
        List<GameObject> gameObjects = mainHUDPanel.missionPanel.GetMainScrollElements();
        foreach (GameObject missionRow in gameObjects)
        {
            ComponentMissionExpanded componentMission = missionRow.GetComponent<ComponentMissionExpanded>();
            if (componentMission != null)
            {
                if (componentMission.GetObjective().Subtype.Equals(objective.Subtype) && componentMission.GetLevel() == objectiveLevel)
                {
                    if (objectiveCollectRewardIndicatorInstance != null)
                    {
                        Destroy(objectiveCollectRewardIndicatorInstance);
                    }

                    GameObject instance = Instantiate(objectiveCollectRewardIndicator);
                    ActivateButtonAndSetPositionAndText(componentMission.collectButton.gameObject, instance);
                    objectiveCollectRewardIndicatorInstance = instance;
                    return componentMission.collectButton.gameObject;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Creates a copy of the template under the panel with Instantiate2D and centres it there. The
    /// caller holds the returned copy.
    /// </summary>
    public GameObject DisplayTutorialUIElementStructureSelectIndicator(GameObject structureSelectIndicator, GameObject structurePanel)
    {
        GameObject indicator = UnityUtils.Instantiate2D(structureSelectIndicator, structurePanel);
        ActivateButtonAndSetPositionAndText(structurePanel, indicator);
        return indicator;
    }

    public GameObject DisplayTapStructurePanelUIObjectPrompt(GameObject structurePanel)
    {
        return DisplayTapStructurePanelUIObjectPrompt(structurePanel, true);
    }

    public GameObject DisplayTapStructurePanelUIObjectPrompt(GameObject structurePanel, bool displayRight)
    {
        if (displayRight)
        {
            return DisplayTutorialUIElementStructureSelectIndicator(structureSelectIndicatorRight, structurePanel);
        }

        return DisplayTutorialUIElementStructureSelectIndicator(structureSelectIndicatorLeft, structurePanel);
    }

    /// <summary>
    /// A count of three or fewer puts the indicator above the panel, and larger counts put it on
    /// the left. Example: count 3 uses the above template, count 4 the left one.
    /// </summary>
    public GameObject DisplayTapStructurePanelUIObjectPrompt(GameObject structurePanel, int count)
    {
        if (count <= 3)
        {
            return DisplayTutorialUIElementStructureSelectIndicator(structureSelectIndicatorAbove, structurePanel);
        }

        return DisplayTutorialUIElementStructureSelectIndicator(structureSelectIndicatorLeft, structurePanel);

    }

    /// <summary>
    /// Reparents the indicator under the target, resets its scale to one and centres it at anchored
    /// position zero, so it moves with the target in the UI hierarchy.
    /// </summary>
    public static void ActivateButtonAndSetPositionAndText(GameObject targetObject, GameObject indicator)
    {
        indicator.SetActive(true);
        indicator.transform.SetParent(targetObject.transform);
        indicator.transform.localScale = Vector3.one;
        indicator.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Same as ActivateButtonAndSetPositionAndText, but the indicator sits 40 units above the
    /// target's anchor.
    /// </summary>
    public static void ActivateResearchTreeIndicator(GameObject targetObject, GameObject indicator)
    {
        indicator.SetActive(true);
        indicator.transform.SetParent(targetObject.transform);
        indicator.transform.localScale = Vector3.one;
        indicator.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 40);
    }

    /// <summary>
    /// Spotlights the base confirm panel's button and forwards mask taps to it as a synthetic
    /// pointer click. The indicator is placed only after the panel animation time has passed, so
    /// the button's world position is read once the panel has finished showing.
    /// </summary>
    public void DisplayTutorialUIElementSlowBuildIndicator(GameObject buildConfirmIndicator)
    {
        tutorialOverlay.SetTrackedCanvasObject(UIController.GetUIController().baseConfirmPanel.confirmButton.gameObject);
        tutorialMaskButton.onClick.RemoveAllListeners();
        var pointer = new PointerEventData(EventSystem.current);
        tutorialMaskButton.onClick.AddListener(delegate {
            ExecuteEvents.Execute(UIController.GetUIController().baseConfirmPanel.confirmButton.gameObject, pointer, ExecuteEvents.pointerClickHandler);
        });

        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(MeltaTroPanelPresenter.PanelAnimationTime).OnComplete(delegate ()
        {
            Vector3 panelUiLocation = UIController.GetUIController().baseConfirmPanel.confirmButton.gameObject.transform.position;
            ActivateButtonAndSetPositionAndTextNoAnchor(panelUiLocation, buildConfirmIndicator);
        });
        sequence.Play();
    }

    /// <summary>
    /// Highlights the mission HUD panel: overlay, spotlight and mask on, mask taps forwarded as
    /// clicks, and the indicator parented under the panel.
    /// </summary>
    public void DisplayTutorialUIElementRecommendedObjectiveIndicator(GameObject recommendedObjectiveIndicator)
    {

        GameObject missionButton = UIController.GetUIController().mainHudPanel.GetCurrentHUD().missionHUDPanel.gameObject;

        tutorialOverlay.SetTrackedCanvasObject(missionButton);
        UpdateTutorialOverlay(true, false, true, true);
        tutorialMaskButton.onClick.RemoveAllListeners();
        var pointer = new PointerEventData(EventSystem.current);
        tutorialMaskButton.onClick.AddListener(delegate {
            ExecuteEvents.Execute(missionButton, pointer, ExecuteEvents.pointerClickHandler);
        });

        ActivateButtonAndSetPositionAndText(missionButton, recommendedObjectiveIndicator);
    }

    /// <summary>
    /// Places the indicator at a world position without reparenting, so it does not follow the
    /// target if the target later moves.
    /// </summary>
    public static void ActivateButtonAndSetPositionAndTextNoAnchor(Vector3 panelUiLocation, GameObject indicator)
    {
        indicator.SetActive(true);
        indicator.transform.position = panelUiLocation;
    }

    /// <summary>
    /// Zooms the world camera onto the slot's world position. The slot must exist in the slot
    /// controller for the given type and position.
    /// </summary>
    public void CameraToPlot(int slotPosition, SlotType slotType)
    {
        SlotController slotController = SlotController.GetSlotController();
        SlotInstance slotInstance = slotController.Get(slotType, slotPosition);

        Vector3 slotWorldPosition = slotInstance.gameObject.transform.position;
        WorldUIController worldUIController = UIController.GetUIController().worldUIController;
        worldUIController.ZoomToPosition(slotWorldPosition);
    }

    /// <summary>
    /// A current tutorial that reports complete overrides the cached flag with false. Otherwise the
    /// value from the last recompute is returned.
    /// </summary>
    public bool IsTutorialInProgress()
    {
        if (currentTutorial != null)
        {
            if (currentTutorial.IsComplete())
            {
                return false;
            }
        }

        return tutorialInProgress;
    }

    public bool IsInitialSession()
    {
        return initialSession;
    }

    /// <summary>
    /// Normal treats the first session as tutorial 6 still pending, and Short uses tutorial 4. An
    /// unknown type logs an error and returns false.
    /// </summary>
    public bool IsFirstTutorialActive()
    {
        if (type == TutorialType.Disabled)
        {
            return false;
        }

        if (type == TutorialType.Normal)
        {
            return ValidateTutorial6(Player.GetCurrentPlayer());
        }

        if (type == TutorialType.Short)
        {
            return ValidateTutorial4(Player.GetCurrentPlayer());
        }

        LogUtils.LogError("Unknown tutorial type: " + type);
        return false;
    }

    /// <summary>
    /// When the event's structure has the subtype of the given type, shows the free-build prompt
    /// and returns true so the caller can take its next step.
    /// </summary>
    public bool StartedOrResumedStructure(StructureEventArgs structureEvent, StructureType structureType)
    {
        if (structureEvent.Structure.Subtype.Equals(EnumUtils.GetStructureSubtype(structureType)))
        {
            DisplayTapSlotFreeButtonPrompt("tutorial_1_freebuild_ui");
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sends a TutorialTask to advance the server step only when three conditions hold. The event
    /// structure must have the given type's subtype, the home must hold exactly one structure of
    /// that type, and the record's step index must equal requiredServerStep. Example: a second farm
    /// completing leaves the step untouched.
    /// </summary>
    public bool StructureCompleted(StructureEventArgs structureEvent, StructureType structureType,
        string serverTaskString, int structureCount, int requiredServerStep)
    {
        if (structureEvent.Structure.Subtype.Equals(EnumUtils.GetStructureSubtype(structureType)))
        {
            List<Structure> structures = Player.GetCurrentHome().GetStructureListByBuildingType(structureType);
            if (structures.Count == 1)
            {
                Tutorial tutorialStep = Player.GetCurrentPlayer().tutorials.Get(serverTaskString);
                if (tutorialStep != null && tutorialStep.GetStepIndex() == requiredServerStep)
                {
                    BaseTask taskMessage = new TutorialTask(serverTaskString);
                    taskMessage.Execute();
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Finds the first slot, in slot controller order, whose structure has the given type and shows
    /// the world canvas there with only the structure text. Returns that slot position, or logs a
    /// warning and returns -1 when no such structure exists.
    /// </summary>
    public int AddIndicatorToSpecificBuilding(string structureTapString, StructureType structureType, SlotType slotType)
    {
        int slotPosition = -1;
        SlotController slotController = SlotController.GetSlotController();
        List<SlotInstance> slotInstances = slotController.GetSlotInstances();
        City playerCity = Player.GetCurrentHome();

        for (int i = 0; i < slotInstances.Count; ++i)
        {
            SlotInstance slotInstance = slotInstances[i];
            Structure structure = playerCity.GetStructureBySlot(slotInstance);
            if (structure != null)
            {
                if (structure.StructureType == structureType)
                {
                    slotPosition = slotInstance.GetSlotPosition();
                    break;
                }
            }
        }

        if (slotPosition != -1)
        {
            DisplayTutorialSelectPlotWorldCanvas(null, structureTapString, slotType, slotPosition);
        }
        else
        {
            LogUtils.LogWarning("No space for tutorial building indicator.");
        }

        return slotPosition;
    }

    public int AddIndicatorToSpecificSlotOrStructure(string plotTapString, string structureTapString, SlotType slotType, StructureType? structureType = null)
    {
        return AddIndicatorToSpecificSlotOrStructure(plotTapString, structureTapString, slotType, structureType,
            Vector3.zero, TutorialOffsets.GetStandardPlotOffset());
    }

    /// <summary>
    /// Picks the first slot in order that is either empty and of slotType or, when structureType is
    /// given, holds a structure of that type. Occupied slots never match when structureType is
    /// null. The chosen position is shown with the plot or structure text and returned, or a
    /// warning is logged and -1 returned.
    /// </summary>
    public int AddIndicatorToSpecificSlotOrStructure(string plotTapString, string structureTapString,
        SlotType slotType, StructureType? structureType, Vector3 worldOffset, Vector2 canvasOffset)
    {
        int slotPosition = -1;
        SlotController slotController = SlotController.GetSlotController();
        List<SlotInstance> slotInstances = slotController.GetSlotInstances();
        City playerCity = Player.GetCurrentHome();

        for (int i = 0; i < slotInstances.Count; ++i)
        {
            SlotInstance slotInstance = slotInstances[i];
            Structure structure = playerCity.GetStructureBySlot(slotInstance);
            if (structureType != null && structure != null)
            {
                if (structure.StructureType == structureType.Value)
                {
                    slotPosition = slotInstance.GetSlotPosition();
                    break;
                }
            }
            else if (structure == null)
            {
                if (slotInstance.slotType == slotType)
                {
                    slotPosition = slotInstance.GetSlotPosition();
                    break;
                }
            }
        }

        if (slotPosition != -1)
        {
            DisplayTutorialSelectPlotWorldCanvas(plotTapString, structureTapString, slotType, slotPosition, canvasOffset, worldOffset);
        }
        else
        {
            LogUtils.LogWarning("No space for tutorial indicator.");
        }

        return slotPosition;
    }

    /// <summary>
    /// Both this and RemovePlotSelectionAndAddTapSlot show the Build prompt with the build button
    /// text and do nothing else.
    /// </summary>
    public Button DisableBuildConfirmButtonAndAddTapSlot()
    {
        return DisplayTapSlotButtonPrompt(TextUtils.buildButtonText);
    }

    public Button RemovePlotSelectionAndAddTapSlot()
    {
        return DisplayTapSlotButtonPrompt(TextUtils.buildButtonText);
    }

    public Button RemovePlotSelectionAndAddTapFreeSlot()
    {
        return DisplayTapSlotFreeButtonPrompt("tutorial_1_freebuild_ui");
    }

    public GameObject InstantiateGameObject(GameObject gameObject)
    {
        return Instantiate(gameObject);
    }

    /// <summary>
    /// Converts the transform's world position to viewport coordinates (0 to 1), then to anchored
    /// coordinates centred on the canvas. Example: canvas width 1920 and viewport x 0.75 give 0.75
    /// × 1920 − 960 = 480. A null transform leaves the overlay where it is.
    /// </summary>
    public void SetOverlayToScreenPosition(Transform objectTransform)
    {
        if (objectTransform == null)
        {
            return;
        }

        Vector2 viewportPosition = Camera.main.WorldToViewportPoint(objectTransform.position);
        Vector2 worldObject_ScreenPosition = new Vector2(
        ((viewportPosition.x * canvasRectTransform.sizeDelta.x) - (canvasRectTransform.sizeDelta.x * 0.5f)),
        ((viewportPosition.y * canvasRectTransform.sizeDelta.y) - (canvasRectTransform.sizeDelta.y * 0.5f)));

        tutorialOverlay.GetComponent<RectTransform>().anchoredPosition = worldObject_ScreenPosition;
    }

    /// <summary>
    /// Overlay, spotlight and mask are set independently, and each is skipped if unassigned. Hiding
    /// the overlay also clears its tracked object, so it stops following the old target.
    /// </summary>
    public void UpdateTutorialOverlay(bool overlay, bool block, bool spotlight, bool mask = false)
    {
        if (tutorialOverlay != null)
        {
            tutorialOverlay.gameObject.SetActive(overlay);

            if (!overlay)
            {
                tutorialOverlay.ClearTrackedObject();
            }
        }

        if (tutorialSpotlight != null)
        {
            if (spotlight)
            {
                tutorialSpotlight.SetActive(true);
            }
            else
            {
                tutorialSpotlight.SetActive(false);
            }
        }

        if (tutorialMask != null)
        {
            tutorialMask.SetActive(mask);
        }
    }

    /// <summary>
    /// Standard spotlight pattern: track the button, turn on overlay, spotlight and mask, then
    /// replace the mask's listeners so a mask tap clicks the button. RemoveAllListeners stops
    /// earlier forwarding targets from also firing.
    /// </summary>
    public void ShowOverlayOnButton(Button requiredButton)
    {
        tutorialOverlay.SetTrackedCanvasObject(requiredButton.gameObject);
        UpdateTutorialOverlay(true, false, true, true);
        tutorialMaskButton.onClick.RemoveAllListeners();
        var pointer = new PointerEventData(EventSystem.current);
        tutorialMaskButton.onClick.AddListener(delegate {
            ExecuteEvents.Execute(requiredButton.gameObject, pointer, ExecuteEvents.pointerClickHandler);
        });
    }

    /// <summary>
    /// Destroys the block and every per-tutorial scene object, then hides the shared indicators.
    /// Nothing here recreates the destroyed objects, so they stay gone for the rest of the scene.
    /// </summary>
    public void CleanupTutorialUI()
    {
        Destroy(tutorialBlock);
        CleanupTutorial1();
        CleanupTutorial2();
        CleanupTutorial4();
        CleanupTutorial5();
        CleanupTutorial6();
        CleanupActiveIndicators();
    }

    private void CleanupTutorial1()
    {
        // Panels are checked with IsDestroyed because their gameObject is read to destroy them.
        // Bare GameObject fields are passed to Destroy directly.
        if (!tutorial1WelcomeAPanel.IsDestroyed())
        {
            Destroy(tutorial1WelcomeAPanel.gameObject);
        }

        if (!tutorial1WelcomeBPanel.IsDestroyed())
        {
            Destroy(tutorial1WelcomeBPanel.gameObject);
        }

        Destroy(tutorial1TapHQPlot);
        Destroy(tutorial1TapBuildButton);

        Destroy(tutorial1SelectHQ);
        Destroy(tutorial1TapFree);
    }

    private void CleanupTutorial2()
    {
        if (!tutorial2BuildingPanel.IsDestroyed())
        {
            Destroy(tutorial2BuildingPanel.gameObject);
        }

        Destroy(tutorial2TapFarmPlot);
        Destroy(tutorial2Objectives);
        Destroy(tutorial2TapCollectReward);
    }

    

    private void CleanupTutorial4()
    {
        if (!tutorial4LevelingPanel.IsDestroyed())
        {
            Destroy(tutorial4LevelingPanel.gameObject);
        }

        Destroy(tutorial4TapAlloyRefinery);
        Destroy(tutorial4Walls);
        Destroy(tutorial4UpgradeHQ);
    }

    private void CleanupTutorial5()
    {
        Destroy(tutorial5ResourcesAndCollectionPanel);
    }

    private void CleanupTutorial6()
    {
        Destroy(tutorial6BarracksPlot);
        Destroy(tutorial6TrainMarines);
        Destroy(tutorial6TapMarines);
        Destroy(tutorial6InstantTrain);
    }

    /// <summary>
    /// Shared indicators are only deactivated, not destroyed, because they are shared prefab instances
    /// that later prompts reuse. The runtime reward indicator copy is destroyed.
    /// </summary>
    private void CleanupActiveIndicators()
    {
        CleanupIndicator(mainButtonIndicator);
        CleanupIndicator(vipButtonIndicator);
        CleanupIndicator(structureSelectIndicatorRight);
        CleanupIndicator(structureSelectIndicatorLeft);
        CleanupIndicator(structureSelectIndicatorAbove);
        CleanupIndicator(unitSelectIndicator);
        CleanupIndicator(buildUnitSelectIndicator);
        CleanupIndicator(buildConfirmIndicator);
        CleanupIndicator(collectIndicator);
        CleanupIndicator(recommendedObjectiveIndicator);
        CleanupIndicator(objectiveCollectRewardIndicator);
        // The copy is destroyed and the field cleared, so the next reward prompt starts without a
        // stale reference.
        if (objectiveCollectRewardIndicatorInstance != null)
        {
            Destroy(objectiveCollectRewardIndicatorInstance);
            objectiveCollectRewardIndicatorInstance = null;
        }

        if (tutorialSelectPlotWorldCanvas != null)
        {
            CleanupIndicator(tutorialSelectPlotWorldCanvas.gameObject);
        }

        CleanupIndicator(researchTreeIndicator);
    }

    private void CleanupIndicator(GameObject indicator)
    {
        // The Equals(null) test uses UnityEngine.Object's override, which also reports an already
        // destroyed object as null, so indicators destroyed elsewhere are skipped.
        if (indicator != null && !indicator.Equals(null))
        {
            indicator.SetActive(false);
        }
    }

    /// <summary>
    /// Order matters. Scene objects are cleaned before the completion panels open, and the current
    /// tutorial is cleared before the flag is recomputed, so IsTutorialInProgress then reflects
    /// only the server records.
    /// </summary>
    public void Finished()
    {
        CleanupTutorialUI();
        UAManager.SendAdjustEvent(AdjustToken.tutorialCompleted);
        AnalyticsEventsManager.Get().SendTutorial("End");
        SetCurrentTutorial(null);
        tutorialFinishedPanel.ShowTutorialBasePanel();
        recommendedDirectionPanel.ShowTutorialBasePanel();
        tutorialInProgress = ShouldTutorialBeInProgress(Player.GetCurrentPlayer());
    }

    private void OnHeroEvent(object sender, EventArgs e)
    {
        HeroEventArgs args = e as HeroEventArgs;

        // Only level-ups are handled, and they detect crossings rather than exact levels, so a
        // jump over a threshold still shows its panel once. Example: 18 to 21 shows the capture
        // panel, and 19 to 30 shows both panels in one event.
        if (args.EventType == HeroEventArgs.HeroEventType.LevelUp)
        {
            int heroNewLevel = args.Hero.Level;
            if (heroOldLevel < 20 && heroNewLevel >= 20)
            {
                tutorial30HeroCapturePanel.ShowTutorialBasePanel();
            }

            if (heroOldLevel < 30 && heroNewLevel >= 30)
            {
                tutorial31HeroExecutePanel.ShowTutorialBasePanel();
            }

            heroOldLevel = heroNewLevel;
        }
    }

    private void OnStructureEvent(object sender, EventArgs e)
    {
        StructureEventArgs args = e as StructureEventArgs;
        StructureEventType structureEvent = args.EventType;

        Structure structure = args.Structure;

        // A completed research lab reruns tutorial selection so tutorial 8 can start. Reaching HQ
        // level 7 activates the region transfer warning directly.
        if (structureEvent == StructureEventType.StructureConstructionCompleted
            || structureEvent == StructureEventType.StructureInstantCompleted)
        {
            if (structure.StructureType == StructureType.ResearchLab)
            {
                Player currentPlayer = Player.GetCurrentPlayer();
                UpdatePlayerTutorials(currentPlayer);
            }

            if (structure.StructureType == StructureType.Headquarters && args.Structure.Level == 7)
            {
                new Tutorial29RegionTransferWarning().Activate();
            }
        }

        // These milestones pair a construction start at level N with an instant completion at
        // level N + 1, so both routes reach the same milestone. Example: starting an HQ upgrade at
        // level 2, or instantly completing to level 3, sends the HQ3 events.
        if (structureEvent == StructureEventType.StructureConstructionStarted
            || structureEvent == StructureEventType.StructureInstantCompleted)
        {
            if (structure.StructureType == StructureType.Headquarters)
            {
                if ((structureEvent == StructureEventType.StructureConstructionStarted && args.Structure.Level == 2)
                    || (structureEvent == StructureEventType.StructureInstantCompleted && args.Structure.Level == 3))
                {
                    
                    UAManager.SendAdjustEvent(AdjustToken.startedHQ3);
                    if (Facebook.Unity.FB.IsInitialized)
                    {
                        Facebook.Unity.FB.LogAppEvent("HQ3");
                    }

                }
                else if ((structureEvent == StructureEventType.StructureConstructionStarted && args.Structure.Level == 3)
                         || (structureEvent == StructureEventType.StructureInstantCompleted && args.Structure.Level == 4))
                {
                    UAManager.SendAdjustEvent(AdjustToken.startedHQ4);
                    new Tutorial9JoinAnAlliance().Activate();
                    if (Facebook.Unity.FB.IsInitialized)
                    {
                        Facebook.Unity.FB.LogAppEvent("HQ4");
                    }
                }
                else if ((structureEvent == StructureEventType.StructureConstructionStarted && args.Structure.Level == 4)
                         || (structureEvent == StructureEventType.StructureInstantCompleted && args.Structure.Level == 5))
                {
                    UAManager.SendAdjustEvent(AdjustToken.startedHQ5);
                    if (Facebook.Unity.FB.IsInitialized)
                    {
                        Facebook.Unity.FB.LogAppEvent("HQ5");
                    }
                    // The HQ5 milestone also opens the naming panel, which Init otherwise opens at
                    // post-tutorial logins 5 and 15.
                    tutorial22CharacterNamePanel.Show();
                }
                else if ((structureEvent == StructureEventType.StructureConstructionStarted && args.Structure.Level == 6)
                         || (structureEvent == StructureEventType.StructureInstantCompleted && args.Structure.Level == 7))
                {
                    UAManager.SendAdjustEvent(AdjustToken.startedHQ7);
                    new Tutorial16Operations().Activate();
                    if (Facebook.Unity.FB.IsInitialized)
                    {
                        Facebook.Unity.FB.LogAppEvent("HQ7");
                    }
                }
                else if ((structureEvent == StructureEventType.StructureConstructionStarted && args.Structure.Level == 9)
                         || (structureEvent == StructureEventType.StructureInstantCompleted && args.Structure.Level == 10))
                {
                    UAManager.SendAdjustEvent(AdjustToken.startedHQ10);
                    if (Facebook.Unity.FB.IsInitialized)
                    {
                        Facebook.Unity.FB.LogAppEvent("HQ10");
                    }
                }
                else if ((structureEvent == StructureEventType.StructureConstructionStarted && args.Structure.Level == 5)
                         || (structureEvent == StructureEventType.StructureInstantCompleted && args.Structure.Level == 6))
                {
                    // The world map and gameplay tips milestones follow HQ10 in this chain but
                    // test different levels, so their position does not change which branch runs.
                    new Tutorial10WorldMap().Activate();
                }
                else if ((structureEvent == StructureEventType.StructureConstructionStarted && args.Structure.Level == 7)
                         || (structureEvent == StructureEventType.StructureInstantCompleted && args.Structure.Level == 8))
                {
                    tutorial23GameplayTipsPanel.Show();
                }
            }
            else if (structure.StructureType == StructureType.CommandPost)
            {
                // A level 0 start or level 1 instant completion marks the first command post. The
                // level 4 or 5 milestone opens the hero edit panel.
                if ((structureEvent == StructureEventType.StructureConstructionStarted && args.Structure.Level == 0)
                    || (structureEvent == StructureEventType.StructureInstantCompleted && args.Structure.Level == 1))
                {
                    new Tutorial7CommandPost().Activate();
                }
                else if ((structureEvent == StructureEventType.StructureConstructionStarted && args.Structure.Level == 4)
                         || (structureEvent == StructureEventType.StructureInstantCompleted && args.Structure.Level == 5))
                {
                    tutorial24HeroEditPanel.Show();
                }
            }

            else if (structure.StructureType == StructureType.Factory)
            {
                // Factory, airstrip, satellite uplink, medical bay and containment activate their
                // tutorial on every start or instant completion, whatever the level.
                new Tutorial15Factory().Activate();
            }

            else if (structure.StructureType == StructureType.SecurityStation)
            {
                // Security station and global network each activate their own tutorial for the
                // first build and the alliance tutorial at two later milestones.
                if ((structureEvent == StructureEventType.StructureConstructionStarted && args.Structure.Level == 0)
                    || (structureEvent == StructureEventType.StructureInstantCompleted && args.Structure.Level == 1))
                {
                    new Tutorial22SecurityStation().Activate();
                }
                else if ((structureEvent == StructureEventType.StructureConstructionStarted && args.Structure.Level == 3)
                         || (structureEvent == StructureEventType.StructureInstantCompleted && args.Structure.Level == 4)
                         || (structureEvent == StructureEventType.StructureConstructionStarted && args.Structure.Level == 6)
                         || (structureEvent == StructureEventType.StructureInstantCompleted && args.Structure.Level == 7))
                {
                    new Tutorial9JoinAnAlliance().Activate();
                }
            }
            else if (structure.StructureType == StructureType.Airstrip)
            {
                new Tutorial12HangerBay().Activate();
            }
            else if (structure.StructureType == StructureType.SatelliteUplink)
            {
                new Tutorial17SatelliteUplink().Activate();
            }
            else if (structure.StructureType == StructureType.MedicalBay)
            {
                new Tutorial18MedicalBay().Activate();
            }
            else if (structure.StructureType == StructureType.GlobalNetwork)
            {
                if ((structureEvent == StructureEventType.StructureConstructionStarted && args.Structure.Level == 0)
                    || (structureEvent == StructureEventType.StructureInstantCompleted && args.Structure.Level == 1))
                {
                    new Tutorial19GlobalNetwork().Activate();
                }
                else if ((structureEvent == StructureEventType.StructureConstructionStarted && args.Structure.Level == 2)
                         || (structureEvent == StructureEventType.StructureInstantCompleted && args.Structure.Level == 3)
                         || (structureEvent == StructureEventType.StructureConstructionStarted && args.Structure.Level == 5)
                         || (structureEvent == StructureEventType.StructureInstantCompleted && args.Structure.Level == 6))
                {
                    new Tutorial9JoinAnAlliance().Activate();
                }
            }
            else if (structure.StructureType == StructureType.Containment)
            {
                new Tutorial20HostileContainment().Activate();
            }

            else if (structure.StructureType == StructureType.Engineering)
            {
                if ((structureEvent == StructureEventType.StructureConstructionStarted && args.Structure.Level == 0)
                    || (structureEvent == StructureEventType.StructureInstantCompleted && args.Structure.Level == 1))
                {
                    new Tutorial21Engineering().Activate();
                }
                else if ((structureEvent == StructureEventType.StructureConstructionStarted && args.Structure.Level == 6)
                         || (structureEvent == StructureEventType.StructureInstantCompleted && args.Structure.Level == 7))
                {
                    // The outpost panel needs an alliance, so without one this milestone shows
                    // nothing.
                    if (Player.GetCurrentPlayer().HasAlliance())//check player has alliance 
                    {

                        tutorial27BuildOutpostPanel.Show();
                    }
                }
            }




            else if (structure.StructureType == StructureType.OilRig)
            {
                // The missions panel opens only while the home has at most one oil rig, with a
                // missing list counted as zero, and only for the first-build milestone.
                List<Structure> oilrigs = structure.City.GetStructureListByBuildingType(StructureType.OilRig);
                int oilRigCount = 0;
                if (oilrigs != null)
                {
                    oilRigCount = structure.City.GetStructureListByBuildingType(StructureType.OilRig).Count;
                }

                if (oilRigCount <= 1)
                {
                    if ((structureEvent == StructureEventType.StructureConstructionStarted && args.Structure.Level == 0)
                        || (structureEvent == StructureEventType.StructureInstantCompleted && args.Structure.Level == 1))
                    {
                        tutorial26MissionsPanel.Show();
                    }
                }
            }
        }
    }
}
