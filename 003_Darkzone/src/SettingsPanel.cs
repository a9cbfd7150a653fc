/*
 * Runs a settings window that loads saved choices, applies changes as the player makes them, and
 * links out to other screens. Awake fills the audio, intro-video, scroll-speed and HUD-hiding
 * controls from PlayerPrefs and from the music and sound managers. OnEnable attaches the control
 * listeners and fills in the account details, and OnDisable detaches them again. Most slider and
 * toggle handlers apply their change at once to a live manager or the cameras and store it in
 * PlayerPrefs, which the close and back buttons write to disk. OnTabClick switches tabs, and the
 * notifications tab builds its push preference rows the first time it opens and then matches them
 * to the active device's push state.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;
using Scripts.Purchasing;
using MeltaTro.UI;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class SettingsPanel : WindowPanel
{
    /// <summary>
    /// OnShowTermsOfService, OnShowPrivacyPolicy and OnOpenDiscord open these in the external
    /// browser. They are static and not readonly, so code can change them before those handlers
    /// run.
    /// </summary>
    public static string termsOfServiceURL = "http://www.publisher.example/terms-of-service/";
    public static string privacyPolicyURL = "http://www.publisher.example/privacy-policy/";
    public static string discordURL = "https://discord.example/invite";
    /// <summary>
    /// The enabled, intro and HUD-hiding keys hold the ints 1 or 0, while the volume and
    /// scroll-speed keys hold floats. The handlers below write all of them. Awake reads every key
    /// except the three volume keys, taking volumes from the managers instead. Renaming a key
    /// strands any value already saved under the old name.
    /// </summary>
    public static readonly string musicVolumePrefKey = "MusicVolume";
    public static readonly string musicEnabledPrefKey = "MusicEnabled";
    public static readonly string soundFXVolumePrefKey = "SoundFXVolume";
    public static readonly string soundFXEnabledPrefKey = "SoundFXEnabled";
    public static readonly string worldSoundFXVolumePrefKey = "WorldSoundFXVolume";
    public static readonly string worldSoundFXEnabledPrefKey = "WorldSoundFXEnabled";
    public static readonly string introVideoPrefKey = "IntroVideo";
    public static readonly string mouseScrollSpeedPrefKey = "MouseScrollSpeed";
    public static readonly string worldScrollHudHidingPrefKey = "WorldScrollHudHiding";

    /// <summary>
    /// OnRestorePurchases passes this constant to LanguageContext.GetScriptLanguageEntry as a
    /// lookup key for the notice body. The attribute carries the readable text for that key.
    /// </summary>
    [Translate("Restore Purchases Succeeded")]
    public const string restorePurchasesSucceeded = "restore_purchases_succeeded";

    [Translate("Restore purchases Failed")]
    public const string restorePurchasesFailed = "restore_purchases_failed";

    /// <summary>
    /// Start maps each tab button to one member. OnTabClick compares every tab and panel against
    /// the chosen member, so exactly one matching pair is switched on.
    /// </summary>
    public enum SettingsTab
    {
        General,
        Account,
        Notifications,
        Language,
        Graphics,
        Keybinds
    }

    public Button quitButton;

    public Button mailingListButton;

    public StandardTab generalTab;
    public StandardTab accountTab;
    public StandardTab languageTab;
    public StandardTab notificationsTab;
    public StandardTab graphicsTab;
    public StandardTab keybindsTab;

    public GameObject generalPanel;
    public GameObject accountPanel;
    public GameObject languagePanel;
    public GameObject notificationsPanel;
    public GameObject graphicsPanel;
    public GameObject keybindsPanel;

    /// <summary>
    /// HandleShowQuickButton always hides the standalone panel and shows the mobile one whenever
    /// the window is enabled.
    /// </summary>
    public GameObject standaloneComponentPanel;
    public GameObject mobileComponentPanel;
    /// <summary>
    /// OnEnable shows this panel only when the mailing list button or the quit button is active.
    /// </summary>
    public GameObject quitComponentPanel;

    public Toggle musicToggle;
    public Slider musicVolume;
    public Text musicState;

    public Toggle uiSoundFXToggle;
    public Slider uiSoundFXVolume;
    public Text uiSoundFXState;

    public Toggle worldSoundFXToggle;
    public Slider worldSoundFXVolume;
    public Text worldSoundFXState;

    public Toggle pushNotificationToggle;
    public Text pushNotificationState;

    public Text playerName;
    public Text regionName;

    public Button restorePurchases;

    public Toggle introCinematicToggle;

    public Slider mouseScrollSpeed;
    public Text mouseScrollSpeedState;

    public Toggle worldScrollHudHidingToggle;

    public GameObject pushPreferenceContainer;
    public GameObject pushPreferencePrefab;
    public GameObject pushPreferenceHeadingPrefab;

    /// <summary>
    /// Awake caches these from the singletons and the slider handlers use them. The toggle handlers
    /// call SoundManager.instance directly.
    /// </summary>
    private MusicManager musicManager;
    private SoundManager soundManager;

    public Text versionText;
    public Text blockedPlayersLabel;
    public Text dailyRewardsLabel;

    public DailyRewardGuidePanel dailyRewardGuidePanel;

    public SupportPanel supportPanel;

    private static System.Action<bool> aps;

    /// <summary>
    /// This list holds only the rows made by AddPushPreference, not the headings. A non-empty list
    /// is how BuildPushPreferenceList knows the rows already exist. UpdatePushNotificationsState
    /// walks this list to match each row's toggle to the device.
    /// </summary>
    private List<PushPreference> pushPreferenceList = new List<PushPreference>();

    /// <summary>
    /// Fills every control from the stored state. Unity runs Awake before the first OnEnable, so no
    /// value listeners are attached yet. Setting slider values and toggles here therefore doesn't
    /// call the handlers or write anything back to PlayerPrefs.
    /// </summary>
    public void Awake()
    {
        musicManager = MusicManager.Instance;
        soundManager = SoundManager.instance;

        // The slider position comes from the manager's current volume, not from
        // musicVolumePrefKey.
        musicVolume.value = musicManager.Volume;
        // A default of 1 means music counts as enabled on first run. A disabled toggle also locks
        // the volume slider.
        int musicEnabled = PlayerPrefs.GetInt(musicEnabledPrefKey, 1);
        musicToggle.isOn = musicEnabled == 1;
        musicState.text = GetSliderPercentage(musicVolume.value);
        if (musicToggle.isOn) {
            musicVolume.interactable = true;
        } else {
            musicVolume.interactable = false;
        }

        uiSoundFXVolume.value = soundManager.Volume;
        int uiSoundFXEnabled = PlayerPrefs.GetInt(soundFXEnabledPrefKey, 1);
        uiSoundFXToggle.isOn = uiSoundFXEnabled == 1;
        uiSoundFXState.text = GetSliderPercentage(uiSoundFXVolume.value);
        if (uiSoundFXToggle.isOn) {
            uiSoundFXVolume.interactable = true;
        } else {
            uiSoundFXVolume.interactable = false;
        }

        worldSoundFXVolume.value = soundManager.WorldVolume;
        // The world sound default falls back to the UI sound setting. For example, a player who
        // stored 0 for UI sound and never set world sound starts with world sound off too.
        int worldSoundFXEnabled = PlayerPrefs.GetInt(worldSoundFXEnabledPrefKey, uiSoundFXEnabled);
        worldSoundFXToggle.isOn = worldSoundFXEnabled == 1;
        worldSoundFXState.text = GetSliderPercentage(worldSoundFXVolume.value);
        if (worldSoundFXToggle.isOn) {
            worldSoundFXVolume.interactable = true;
        } else {
            worldSoundFXVolume.interactable = false;
        }

        // The intro video defaults to 0, so the toggle starts off until the player turns it on.
        int introVideoEnabled = PlayerPrefs.GetInt(introVideoPrefKey, 0);
        if (introVideoEnabled == 0) {
            introCinematicToggle.isOn = false;
        } else {
            introCinematicToggle.isOn = true;
        }

        // Scroll speed defaults to 1.0, which the label shows as "100%" by the same rounding as
        // GetSliderPercentage.
        mouseScrollSpeed.value = PlayerPrefs.GetFloat(mouseScrollSpeedPrefKey, 1);
        mouseScrollSpeedState.text = ((int)Math.Round(mouseScrollSpeed.value * 100, 0)) + "%";

        // HUD hiding during world scrolling defaults to 1, so it starts enabled. Only a stored 0
        // turns the toggle off.
        int worldScrollHudHidingEnabled = PlayerPrefs.GetInt(worldScrollHudHidingPrefKey, 1);
        if (worldScrollHudHidingEnabled == 0) {
            worldScrollHudHidingToggle.isOn = false;
        } else {
            worldScrollHudHidingToggle.isOn = true;
        }

        // Restore Purchases Button - hide for now
        restorePurchases.gameObject.SetActive(false);
    }

    /// <summary>
    /// Creates the notification rows at most once. The early return stops reopened tabs from adding
    /// duplicate rows. Headings and rows are created under pushPreferenceContainer in the order of
    /// these calls. Each title is a language lookup key, and two of them come from constants on
    /// other panels.
    /// </summary>
    public void BuildPushPreferenceList()
    {
        if (pushPreferenceList.Count > 0) {
            return;
        }

        AddPushPreferenceHeading("push_preference_heading_level_up");
        AddPushPreference(PushPreferenceType.ProgressStructureLevelup, "structure_level_up");
        AddPushPreference(PushPreferenceType.ProgressResearchLevelup, "research_level_up");
        AddPushPreference(PushPreferenceType.ProgressHeroLevelup, "hero_level_up");
        AddPushPreference(PushPreferenceType.ProgressVipLevelup, "vip_level_up");

        AddPushPreferenceHeading("push_preference_heading_social");
        AddPushPreference(PushPreferenceType.CacheReceived, "alliance_cache_received");
        AddPushPreference(PushPreferenceType.MessageReceived, "private_message_received");

        AddPushPreferenceHeading("push_preference_heading_alliance");
        AddPushPreference(PushPreferenceType.SocialDemote, "alliance_demote");
        AddPushPreference(PushPreferenceType.SocialPromote, "alliance_promote");
        AddPushPreference(PushPreferenceType.SocialInvite, "alliance_invite");
        AddPushPreference(PushPreferenceType.SocialKick, "alliance_kick");
        AddPushPreference(PushPreferenceType.SocialLeader, "alliance_leader_promotion");
        AddPushPreference(PushPreferenceType.SocialAllyUpgrade, "ally_structure_upgrade");
        AddPushPreference(PushPreferenceType.MotdUpdated, "alliance_bulletin");

        AddPushPreferenceHeading("push_preference_heading_production");
        AddPushPreference(PushPreferenceType.ProgressProductionComplete, "production_complete");

        AddPushPreferenceHeading("push_preference_heading_deployments");
        AddPushPreference(PushPreferenceType.MarchReturn, "deployment_returned");
        AddPushPreference(PushPreferenceType.MarchReceivedDelivery, "delivery_received");
        AddPushPreference(PushPreferenceType.MarchReceivedAssist, "assist_received");
        AddPushPreference(PushPreferenceType.MarchAssistDeparted, "units_recalled");
        AddPushPreference(PushPreferenceType.MarchStationReturning, "units_returning");
        AddPushPreference(PushPreferenceType.MarchInteractFailed, "deployment_returning");
        AddPushPreference(PushPreferenceType.MarchInteracting, "deployment_arrived");
        AddPushPreference(PushPreferenceType.MarchInteractAssist, "assist_sent");
        AddPushPreference(PushPreferenceType.MarchInteractDelivery, "delivery_sent");
        AddPushPreference(PushPreferenceType.MarchInteractContest, "contest_complete");
        AddPushPreference(PushPreferenceType.MarchInteractTransfer, "transfer_complete");
        AddPushPreference(PushPreferenceType.MarchInteractGather, "gathering_complete");
        AddPushPreference(PushPreferenceType.MarchInteractAttackNpc, "alien_combat");
        AddPushPreference(PushPreferenceType.MarchRecall, "deployment_recall");
        AddPushPreference(PushPreferenceType.MarchIntentSecure, "push_secure_complete");

        AddPushPreferenceHeading("push_preference_heading_combat");
        AddPushPreference(PushPreferenceType.MarchIncomingMarch, "radar_alert");
        AddPushPreference(PushPreferenceType.MarchAttackedMarch, "combat_report_defense");
        AddPushPreference(PushPreferenceType.MarchInteractAttackMarch, "combat_report");
        AddPushPreference(PushPreferenceType.MarchInteractAttackCity, "siege_report");
        AddPushPreference(PushPreferenceType.MarchAttacked, "combat_detected");

        AddPushPreferenceHeading("push_preference_rally");
        AddPushPreference(PushPreferenceType.MarchRecievedJoinRally, "push_received_join_rally");
        AddPushPreference(PushPreferenceType.MarchInteractJoinRally, "push_interact_join_rally");
        AddPushPreference(PushPreferenceType.MarchJoinRallyReturning, "push_join_rally_returning");
        AddPushPreference(PushPreferenceType.MarchInteractRally, "push_interact_rally");
        AddPushPreference(PushPreferenceType.MarchRallyStart, "push_march_rally_start");
        AddPushPreference(PushPreferenceType.InteractRallyNpc, "push_interact_rally_npc");
        AddPushPreference(PushPreferenceType.InteractRallyMarch, "push_interact_rally_march");

        AddPushPreferenceHeading("push_preference_heading_scouting");
        AddPushPreference(PushPreferenceType.MarchInteractScout, "scout_report");
        AddPushPreference(PushPreferenceType.MarchScouted, "enemy_scout_detected");

        AddPushPreferenceHeading("push_preference_heading_outposts");
        AddPushPreference(PushPreferenceType.MiscCityDemolished, "outpost_demolished");
        AddPushPreference(PushPreferenceType.MarchInteractBuild, "construction_complete");

        AddPushPreferenceHeading("push_preference_heading_hero");
        AddPushPreference(PushPreferenceType.MarchHeroReturned, "hero_returned");
        AddPushPreference(PushPreferenceType.MarchHeroReleased, "hero_released");
        AddPushPreference(PushPreferenceType.MiscHeroRevived, "hero_revived");
        AddPushPreference(PushPreferenceType.MiscHeroExecuted, "hero_executed");
        AddPushPreference(PushPreferenceType.InteractMarchHunt, "push_interact_march_hunt");

        AddPushPreferenceHeading("push_preference_heading_drone");
        AddPushPreference(PushPreferenceType.MiscDroneReady, "drone_ready");
        AddPushPreference(PushPreferenceType.MiscDroneReturned, "drone_returned");

        AddPushPreferenceHeading("push_preference_nuke_launches");
        AddPushPreference(PushPreferenceType.MiscCityNuked, "push_facility_nuked");
        AddPushPreference(PushPreferenceType.MiscMarchedNuked, "push_deployment_nuked");

        AddPushPreferenceHeading("push_preference_heading_events");
        AddPushPreference(PushPreferenceType.EventStarting, ChallengeHUDPanel.eventStartingTitle);

        AddPushPreferenceHeading("push_preference_heading_missions");
        AddPushPreference(PushPreferenceType.MissionComplete, "push_mission_completed");

        AddPushPreferenceHeading("push_preference_heading_misc");
        AddPushPreference(PushPreferenceType.PeriodRewardReady, PeriodicRewardHUDPanel.pushTitle);
        AddPushPreference(PushPreferenceType.MiscTitleGranted, "push_title_granted");
        AddPushPreference(PushPreferenceType.MiscTitleRevoked, "push_title_revoked");
    }

    /// <summary>
    /// Creates a heading from its prefab and translates the title once at build time. Headings
    /// aren't tracked, so later state updates never touch them.
    /// </summary>
    public void AddPushPreferenceHeading(string title)
    {
        GameObject pushPreferenceGameObject = UnityUtils.Instantiate2D(pushPreferenceHeadingPrefab, pushPreferenceContainer);
        PushPreferenceHeading pushPreference = pushPreferenceGameObject.GetComponent<PushPreferenceHeading>();
        pushPreference.Init(LanguageContext.GetScriptLanguageEntry(title));
    }

    /// <summary>
    /// Creates one row for a push type, translates its title and records it in pushPreferenceList.
    /// The row is set up with false as its third argument, and UpdatePushNotificationsState later
    /// sets its toggle from the device.
    /// </summary>
    public void AddPushPreference(PushPreferenceType pushPreferenceType, string title)
    {
        GameObject pushPreferenceGameObject = UnityUtils.Instantiate2D(pushPreferencePrefab, pushPreferenceContainer);
        PushPreference pushPreference = pushPreferenceGameObject.GetComponent<PushPreference>();
        pushPreference.Init(pushPreferenceType, LanguageContext.GetScriptLanguageEntry(title), false);
        pushPreferenceList.Add(pushPreference);
    }

    /// <summary>
    /// Tab listeners are added here instead of in OnEnable. Unity runs Start once per component, so
    /// each tab button gets a single listener that survives disabling and re-enabling the window.
    /// </summary>
    void Start()
    {
        generalTab.GetButton().onClick.AddListener(() => { OnTabClick(SettingsTab.General); });
        accountTab.GetButton().onClick.AddListener(() => { OnTabClick(SettingsTab.Account); });
        notificationsTab.GetButton().onClick.AddListener(() => { OnTabClick(SettingsTab.Notifications); });
        languageTab.GetButton().onClick.AddListener(() => { OnTabClick(SettingsTab.Language); });
        graphicsTab.GetButton().onClick.AddListener(() => { OnTabClick(SettingsTab.Graphics); });
        keybindsTab.GetButton().onClick.AddListener(() => { OnTabClick(SettingsTab.Keybinds); });
    }

    /// <summary>
    /// Every enable attaches one listener per control, and OnDisable removes them with
    /// RemoveAllListeners. Keeping this pairing prevents handlers from stacking and firing several
    /// times per change. RemoveAllListeners removes only listeners added from script, not ones set
    /// in the Inspector.
    /// </summary>
    public void OnEnable()
    {
        musicVolume.onValueChanged.AddListener(OnHandleMusicSlider);
        uiSoundFXVolume.onValueChanged.AddListener(OnHandleUISoundFXSlider);
        worldSoundFXVolume.onValueChanged.AddListener(OnHandleWorldSoundFXSlider);

        mouseScrollSpeed.onValueChanged.AddListener(OnHandleMouseScrollSpeedSlider);
        worldScrollHudHidingToggle.onValueChanged.AddListener(ToggleWorldScrollHudHiding);

        musicToggle.onValueChanged.AddListener(ToggleMusic);
        uiSoundFXToggle.onValueChanged.AddListener(ToggleUISoundFX);
        worldSoundFXToggle.onValueChanged.AddListener(ToggleWorldSoundFX);
        pushNotificationToggle.onValueChanged.AddListener(TogglePushNotifications);
        introCinematicToggle.onValueChanged.AddListener(ToggleCinematic);

        // The version label is the translated prefix joined directly to the build version string,
        // with no separator added.
        versionText.text = LanguageContext.GetScriptLanguageEntry("game_version") + GameBuildInfo.buildVersion;
        Player player = Player.GetCurrentPlayer();

        playerName.text = player.GetName();
        // A player with no realm id shows the translated unknown text instead of a region name.
        if (!player.realmUID.HasUniqueId()) {
            regionName.text = LanguageContext.GetScriptLanguageEntry("unknown_text");

        } else {
            // A cached realm name is shown at once. Otherwise a request starts only if none is
            // pending, the panel subscribes to the cache's update event, and the label stays blank
            // until OnRealmReceived fills it.
            RealmCache realmCache = RealmController.Get().GetRealmCache(player.realmUID.GetUniqueId());
            if (realmCache.Realm != null) {
                regionName.text = realmCache.Realm.GetName();
            } else {
                if (!realmCache.IsRequestingRealm()) {
                    realmCache.RequestRealm();
                }
                realmCache.RealmUpdateEvent += OnRealmReceived;
                regionName.text = string.Empty;
            }
        }

        // The count is coloured with the main highlight colour. For example, three blocked players
        // show the translated label, a space, then "3" in colour.
        blockedPlayersLabel.text = LanguageContext.GetScriptLanguageEntry("blocked_players_colon") + " " + TextUtils.AddColorTags(player.blockedPlayers.Count.ToString(), TextUtils.mainHex);
        dailyRewardsLabel.text = LanguageContext.GetScriptLanguageEntry(DailyRewardGuidePanel.dayCapital) + ": " + TextUtils.AddColorTags(player.GetDailyRewardIndex().ToString(), TextUtils.mainHex);
        // The mailing list button appears only for players not already on the mailing list.
        mailingListButton.gameObject.SetActive(!player.MailingList);
        
        // Each time the window is enabled it opens on the Account tab, whichever tab was last
        // chosen.
        OnTabClick(SettingsTab.Account);
        
        
        // This must run before the next line. It hides the quit button, so the quit panel's
        // visibility in practice follows only the mailing list button.
        HandleShowQuickButton();

        quitComponentPanel.SetActive(mailingListButton.gameObject.activeSelf || quitButton.gameObject.activeSelf);

    }

    /// <summary>
    /// Handles the realm cache's update event by writing the realm name into the region label. The
    /// sender must be a RealmCache. With no current player it returns silently. A null cache or a
    /// null realm is logged as an error and the label is left unchanged.
    /// </summary>
    private void OnRealmReceived(object sender, EventArgs e)
    {
        Player player = Player.GetCurrentPlayer();
        RealmCache realmCache = sender as RealmCache;
        if (player == null) {
            return;
        }

        if (realmCache == null) {
            LogUtils.LogError("Received null realm cache, unable to set region name");
            return;
        }

        Realm realm = realmCache.Realm;
        if (realm == null) {
            LogUtils.LogError("Received null realm, unable to set region name");
            return;
        }

        regionName.text = realm.GetName();
    }

    /// <summary>
    /// Detaches every control listener that OnEnable added. Tab button listeners from Start stay
    /// attached.
    /// </summary>
    public void OnDisable()
    {
        musicVolume.onValueChanged.RemoveAllListeners();
        uiSoundFXVolume.onValueChanged.RemoveAllListeners();
        worldSoundFXVolume.onValueChanged.RemoveAllListeners();

        mouseScrollSpeed.onValueChanged.RemoveAllListeners();
        worldScrollHudHidingToggle.onValueChanged.RemoveAllListeners();

        musicToggle.onValueChanged.RemoveAllListeners();
        uiSoundFXToggle.onValueChanged.RemoveAllListeners();
        worldSoundFXToggle.onValueChanged.RemoveAllListeners();
        pushNotificationToggle.onValueChanged.RemoveAllListeners();
        introCinematicToggle.onValueChanged.RemoveAllListeners();
    }

    /// <summary>
    /// Switches the general, account and language tabs and panels by matching each one against the
    /// chosen tab. The notifications, graphics and keybinds cases go through helper methods.
    /// </summary>
    public void OnTabClick(SettingsTab tabType)
    {
        generalTab.Init(tabType == SettingsTab.General);
        accountTab.Init(tabType == SettingsTab.Account);
        languageTab.Init(tabType == SettingsTab.Language);

        generalPanel.SetActive(tabType == SettingsTab.General);
        accountPanel.SetActive(tabType == SettingsTab.Account);
        languagePanel.SetActive(tabType == SettingsTab.Language);

        HandleNotificationsPanelOnTabClick(tabType == SettingsTab.Notifications);
        HandleGraphicsPanelOnTabClick(tabType == SettingsTab.Graphics);
        HandleKeybindPanelOnTabClick(tabType == SettingsTab.Keybinds);

    }

    private void HandleGraphicsPanelOnTabClick(bool showPanel)
    {
        if(graphicsPanel)
        {
            graphicsPanel.SetActive(false);
        }

        if (graphicsTab.gameObject)
        {
            graphicsTab.gameObject.SetActive(false);
        }

    }

    private void HandleKeybindPanelOnTabClick(bool showPanel)
    {
        if(keybindsPanel)
        {
            keybindsPanel.SetActive(false);
        }

        if (keybindsTab.gameObject)
        {
            keybindsTab.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// The rows are built and synced before the panel is activated. The sync runs on every opening,
    /// so the toggles pick up device changes made since the last visit.
    /// </summary>
    private void HandleNotificationsPanelOnTabClick(bool showPanel)
    {
        if (showPanel) {
            BuildPushPreferenceList();
            UpdatePushNotificationsState();
        }
        notificationsPanel.SetActive(showPanel);
        notificationsTab.Init(showPanel);
    }

    /// <summary>
    /// Sets a fixed layout: the mobile panel shown, the standalone panel hidden and the quit button
    /// hidden.
    /// </summary>
    private void HandleShowQuickButton()
    {
        standaloneComponentPanel.SetActive(false);
        mobileComponentPanel.SetActive(true);
        quitButton.gameObject.SetActive(false);    
    }

    /// <summary>
    /// Converts a 0 to 1 slider value to a whole percentage label. Math.Round sends midpoints to
    /// the even neighbour, so 0.125 becomes 12.5 and then "12%", while 0.5 gives "50%".
    /// </summary>
    private string GetSliderPercentage(float value)
    {
        return ((int)Math.Round(value * 100, 0)) + "%";
    }

    /// <summary>
    /// Applies the volume to the music manager at once and stores it. PlayerPrefs.SetFloat only
    /// changes the in-memory value; the close and back handlers call PlayerPrefs.Save to write it
    /// to disk.
    /// </summary>
    public void OnHandleMusicSlider(float value)
    {
        musicManager.Volume = value;
        PlayerPrefs.SetFloat(musicVolumePrefKey, value);
        musicState.text = GetSliderPercentage(value);
    }

    /// <summary>
    /// Sets the UI sound volume on the sound manager, stores it under the sound FX key and
    /// refreshes the percentage label.
    /// </summary>
    public void OnHandleUISoundFXSlider(float value)
    {
        soundManager.Volume = value;
        PlayerPrefs.SetFloat(soundFXVolumePrefKey, value);
        uiSoundFXState.text = GetSliderPercentage(value);
    }

    /// <summary>
    /// Sets the world sound volume separately from the UI volume and stores it under its own key.
    /// </summary>
    public void OnHandleWorldSoundFXSlider(float value)
    {
        soundManager.WorldVolume = value;
        PlayerPrefs.SetFloat(worldSoundFXVolumePrefKey, value);
        worldSoundFXState.text = GetSliderPercentage(value);
    }

    /// <summary>
    /// Turning music on starts playback, stores 1, shows the slider percentage and unlocks the
    /// slider. Turning it off stops playback, stores 0, shows the translated off text and locks the
    /// slider. The slider keeps its value, so turning music back on restores the previous volume.
    /// </summary>
    public void ToggleMusic(bool value)
    {
        if (value) {
            SoundManager.instance.PlayTabPressSFX();
            musicManager.Play();
            PlayerPrefs.SetInt(musicEnabledPrefKey, 1);
            musicState.text = GetSliderPercentage(musicVolume.value);
            musicVolume.interactable = true;
        } else {
            musicManager.Stop();
            PlayerPrefs.SetInt(musicEnabledPrefKey, 0);
            musicState.text = LanguageContext.GetScriptLanguageEntry("off_text");
            musicVolume.interactable = false;
        }
        SoundManager.instance.PlayTabPressSFX();
    }

    /// <summary>
    /// Unlike music, UI sound isn't stopped here. It is muted or unmuted through the sound manager,
    /// and the enabled flag, label and slider lock change to match.
    /// </summary>
    public void ToggleUISoundFX(bool value)
    {
        if (value) {
            SoundManager.instance.PlayTabPressSFX();
            PlayerPrefs.SetInt(soundFXEnabledPrefKey, 1);
            uiSoundFXState.text = GetSliderPercentage(uiSoundFXVolume.value);
            uiSoundFXVolume.interactable = true;
            SoundManager.instance.OnMuteUIToggle(false);
        } else {
            PlayerPrefs.SetInt(soundFXEnabledPrefKey, 0);
            uiSoundFXState.text = LanguageContext.GetScriptLanguageEntry("off_text");
            uiSoundFXVolume.interactable = false;
            SoundManager.instance.OnMuteUIToggle(true);
        }
    }

    /// <summary>
    /// Works like the UI sound toggle but uses the world sound key, label and slider and the world
    /// mute call, so the two kinds of sound stay independent.
    /// </summary>
    public void ToggleWorldSoundFX(bool value)
    {
        if (value) {
            SoundManager.instance.PlayTabPressSFX();
            PlayerPrefs.SetInt(worldSoundFXEnabledPrefKey, 1);
            worldSoundFXState.text = GetSliderPercentage(worldSoundFXVolume.value);
            worldSoundFXVolume.interactable = true;
            SoundManager.instance.OnMuteWorldToggle(false);
        } else {
            PlayerPrefs.SetInt(worldSoundFXEnabledPrefKey, 0);
            worldSoundFXState.text = LanguageContext.GetScriptLanguageEntry("off_text");
            worldSoundFXVolume.interactable = false;
            SoundManager.instance.OnMuteWorldToggle(true);
        }
    }

    /// <summary>
    /// Only records the intro video choice as 1 or 0 in PlayerPrefs; nothing else changes here.
    /// </summary>
    public void ToggleCinematic(bool value)
    {
        if (value) {
            SoundManager.instance.PlayTabPressSFX();
            PlayerPrefs.SetInt(introVideoPrefKey, 1);
        } else {
            PlayerPrefs.SetInt(introVideoPrefKey, 0);
        }
    }

    /// <summary>
    /// Stores the speed, refreshes the label and pushes the new value to the city, world and region
    /// cameras. Each of those three cameras must carry a CameraController for this to succeed.
    /// </summary>
    public void OnHandleMouseScrollSpeedSlider(float value)
    {
        PlayerPrefs.SetFloat(mouseScrollSpeedPrefKey, value);
        mouseScrollSpeedState.text = GetSliderPercentage(value);
        HudStateManager hudStateManager = UIController.GetUIController().mainHudPanel.hudStateManager;
        hudStateManager.cityCamera.GetComponent<CameraController>().SetMouseScrollSpeed(value);
        hudStateManager.worldCamera.GetComponent<CameraController>().SetMouseScrollSpeed(value);
        hudStateManager.regionCamera.GetComponent<CameraController>().SetMouseScrollSpeed(value);
    }

    /// <summary>
    /// Stores the choice and switches HUD hiding on the main HUD's hiding controller at once, so no
    /// restart is needed.
    /// </summary>
    public void ToggleWorldScrollHudHiding(bool value)
    {
        if (value) {
            SoundManager.instance.PlayTabPressSFX();
            PlayerPrefs.SetInt(worldScrollHudHidingPrefKey, 1);
            UIController.GetUIController().mainHudPanel.GetHudHidingController().EnableHiding();
        } else {
            PlayerPrefs.SetInt(worldScrollHudHidingPrefKey, 0);
            UIController.GetUIController().mainHudPanel.GetHudHidingController().DisableHiding();
        }
    }
    
    /// <summary>
    /// Turning push on runs the enable task, marks the active device as enabled and starts
    /// inactivity pushes. Turning it off runs the disable task, clears the flag and cancels all
    /// notifications already scheduled through UTNotifications. Either way the rows are refreshed
    /// to match.
    /// </summary>
    public void TogglePushNotifications(bool value)
    {
        Device device = Player.GetCurrentPlayer().GetActiveDevice();
        if (value) {
            SoundManager.instance.PlayTabPressSFX();
            new EnablePushTask().Execute();
            device.PushEnabled = value;
            LocalInactivityNotification.StartInactivityPushes();
        } else {
            new DisablePushTask().Execute();
            device.PushEnabled = value;
            UTNotifications.Manager.Instance.CancelAllNotifications();
        }
        UpdatePushNotificationsState();
        SoundManager.instance.PlayTabPressSFX();
    }

    /// <summary>
    /// Matches the master toggle, its label and every row to the active device. When push is
    /// disabled, every row shows off and is locked, whatever preferences are stored. When it is
    /// enabled, a row shows on only if IsPushPreferenceSet returns true for its type.
    /// </summary>
    public void UpdatePushNotificationsState()
    {
        Player player = Player.GetCurrentPlayer();
        Device device = player.GetActiveDevice();
        pushNotificationToggle.isOn = device.PushEnabled;
        pushNotificationState.text = LanguageContext.GetScriptLanguageEntry((device.PushEnabled ? "on_text" : "off_text"));
        for (int i = 0; i < pushPreferenceList.Count; i++) {
            PushPreference pushPreference = pushPreferenceList[i];
            pushPreference.toggle.isOn = device.PushEnabled && device.IsPushPreferenceSet(pushPreference.pushPreferenceType);
            pushPreference.toggle.interactable = device.PushEnabled;
        }
    }

    /// <summary>
    /// Opens the rename panel held by the main HUD.
    /// </summary>
    public void viewRenamePanelButton()
    {
        ActivityManager.Show(UIController.GetUIController().mainHudPanel.playerRenamePanel);
    }

    /// <summary>
    /// Returns without doing anything if there is no UI controller. Otherwise it fills the compact
    /// profile with the current player before showing it as a modal, so the profile never shows
    /// stale data.
    /// </summary>
    public void ViewProfileButton()
    {
        UIController uiController = UIController.GetUIController();
        if (uiController == null) {
            return;
        }

        PlayerProfileCompact playerProfileCompact = uiController.playerProfileCompact;
        playerProfileCompact.Init(Player.GetCurrentPlayer());

        ActivityManager.Show(playerProfileCompact, PanelType.MODAL, false);
    }

    /// <summary>
    /// Opens the daily reward guide as a new activity.
    /// </summary>
    public void DailyRewardButton()
    {
        ActivityManager.NewActivity(dailyRewardGuidePanel, false);
    }

    /// <summary>
    /// Opens the main HUD's news panel as a new activity.
    /// </summary>
    public void NewsButton()
    {
        UIController uiController = UIController.GetUIController();
        NewsPanel newsPanel = uiController.mainHudPanel.newsPanel;
        ActivityManager.NewActivity(newsPanel, false);
    }

    /// <summary>
    /// Shows the main HUD's help panel through ActivityManager.Show, not as a new activity.
    /// </summary>
    public void GameHelpButton()
    {
        UIController uiController = UIController.GetUIController();
        HelpPanel helpPanel = uiController.mainHudPanel.helpPanel;
        ActivityManager.Show(helpPanel);
    }

    /// <summary>
    /// Acts as an open and close switch for this window. If the window isn't active it opens as a
    /// new activity. If it is active, preferences are written to disk before the window closes. The
    /// settings HUD button's type is then set to match the new state.
    /// </summary>
    public void OnSettingsButtonClick()
    {
        ButtonManager settingsButton = UIController.GetUIController().mainHudPanel.GetCurrentHUD().settingsHUDPanel.GetComponent<ButtonManager>();
        if (!this.isActiveAndEnabled) {
            ActivityManager.NewActivity(this, true);
            settingsButton.buttonType = ButtonManager.ButtonType.WindowOpen;
        } else if (this.isActiveAndEnabled) {
            PlayerPrefs.Save();
            ActivityManager.Close(true);
            settingsButton.buttonType = ButtonManager.ButtonType.WindowClose;
        }
    }

    /// <summary>
    /// Writes preferences to disk before going back, so slider and toggle changes persist.
    /// </summary>
    public void OnSettingsButtonBackClick()
    {
        PlayerPrefs.Save();
        ActivityManager.Back();
    }

    /// <summary>
    /// The support panel is reinitialised on every opening, before it is shown.
    /// </summary>
    public void OnContactSupport()
    {
        supportPanel.Init();
        ActivityManager.NewActivity(supportPanel, false);
    }

    public void OnShowTermsOfService()
    {
        Application.OpenURL(termsOfServiceURL);
    }

    public void OnShowPrivacyPolicy()
    {
        Application.OpenURL(privacyPolicyURL);
    }

    public void OnOpenDiscord()
    {
        Application.OpenURL(discordURL);
    }

    /// <summary>
    /// Closes this window first, then shows the mailing list panel from the tutorial controller.
    /// </summary>
    public void OnOpenMailingList()
    {
        ActivityManager.Close(false);
        TutorialController tutorialController = UIController.GetUIController().tutorialController;
        tutorialController.tutorial28MailingListPanel.Show();
    }

    /// <summary>
    /// Shows the main HUD's blocked players panel as a modal.
    /// </summary>
    public void OnOpenBlockList()
    {
        UIController uiController = UIController.GetUIController();
        BlockedListPanel blockedListPanel = uiController.mainHudPanel.blockedListPanel;
        ActivityManager.Show(blockedListPanel, PanelType.MODAL, false);
    }

    /// <summary>
    /// Asks the store's Apple extension to restore transactions only if the purchasing manager is
    /// ready. The callback's result picks a success or failure notice. When the manager isn't
    /// ready, the same failure notice is shown at once without contacting the store.
    /// </summary>
    public void OnRestorePurchases()
    {
        if (PurchasingManager.instance.IsReady()) {
            PurchasingManager.instance.GetExtension<IAppleExtensions>().RestoreTransactions(
                (result) => {
                    if (result) {
                        NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("success_text"), LanguageContext.GetScriptLanguageEntry(restorePurchasesSucceeded), NotificationStyle.Success);
                    } else {
                        NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"), LanguageContext.GetScriptLanguageEntry(restorePurchasesFailed), NotificationStyle.Error);
                    }
                }
            );
        } else {
            NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"), LanguageContext.GetScriptLanguageEntry(restorePurchasesFailed), NotificationStyle.Error);
        }
    }

    /// <summary>
    /// Always returns true for this window.
    /// </summary>
    public override bool BlockInput()
    {
        return true;
    }

    /// <summary>
    /// Asks for confirmation before quitting. The result handler is attached only when
    /// NotificationBox.Show returns a box, so no subscription happens if no box was created.
    /// </summary>
    public void OnQuitButtonPress()
    {
        string title = LanguageContext.GetScriptLanguageEntry(InitLanguageDefines.quitTitleTag);
        string message = LanguageContext.GetScriptLanguageEntry(InitLanguageDefines.quitMessageTag);
        var messageBox = NotificationBox.Show(title, message, NotificationStyle.Attention, NotificationButtonStyle.DefaultButtonCancel, NotificationButtonStyle.DefaultButtonOk);
        if (messageBox != null) {
            messageBox.ResultEvent += OnMessageBoxResult;
        }
    }

    /// <summary>
    /// Quits only on OK. Cancel or any other result leaves the game running. Application.Quit has
    /// no effect inside the Unity editor.
    /// </summary>
    private void OnMessageBoxResult(AbstractNotificationBox messageBox, NotificationBoxResult result)
    {
        if (result == NotificationBoxResult.OK) {
            Application.Quit();
        }
    }
}
