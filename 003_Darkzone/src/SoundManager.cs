/*
 * Plays every game sound through one persistent object. UI and world clips go out as one-shots on
 * fixed AudioSources, scaled by Volume. Spoken lines are queued and handed one at a time to
 * voiceSource by VoiceCoroutine, which holds back while the combat or combat results panel is
 * shown. Awake reads mute and level settings from PlayerPrefs and writes them to the AudioMixer
 * parameters uiSfxVolume and worldSfxVolume. Start launches the voice loop and, for each structure
 * the home city already has, a reminder loop that repeats a prompt at random intervals while its
 * condition holds. Storage-full lines are collected first and flushed as one batch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using DG.Tweening;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;

public class SoundManager : MonoBehaviour
{
  /// <summary>
  /// Reminder timing in seconds. The first check after Start waits 30 to 120 (the PAStart pair).
  /// Each later check waits the structure's own min-max range, which is 180 to 360 for all four
  /// loops.
  /// </summary>
  private static readonly float PAStartWaitSecsMin = 30f;
  private static readonly float PAStartWaitSecsMax = 120f;
  private static readonly float PAResearchLabWaitSecsMin = 180f;
  private static readonly float PAResearchLabWaitSecsMax = 360f;
  private static readonly float PACommandPostWaitSecsMin = 180f;
  private static readonly float PACommandPostWaitSecsMax = 360f;
  private static readonly float PAHeadquartersWaitSecsMin = 180f;
  private static readonly float PAHeadquartersWaitSecsMax = 360f;
  private static readonly float PASatelliteUplinkWaitSecsMin = 180f;
  private static readonly float PASatelliteUplinkWaitSecsMax = 360f;
  /// <summary>
  /// Per-clip factors that are multiplied by Volume. With the default Volume of 0.5, a UFO warning
  /// plays at 0.5 * 0.9 = 0.45.
  /// </summary>
  private static readonly float UfoWarningVolume = 0.9f;
  private static readonly float AttackWarningVolume = 0.6f;
  private static readonly float Slam2Volume = 0.7f;

  public AudioMixer audioMixer;
  public AudioSource uiSFXSource;
  public AudioSource voiceSource;
  public AudioSource combatSource;
  public AudioSource worldSFXSource;

  /// <summary>
  /// Set by the first SoundManager to wake. A later instance finds it taken and destroys its own
  /// GameObject.
  /// </summary>
  public static SoundManager instance = null;

  /// <summary>
  /// Spoken lines waiting for VoiceCoroutine, played front first. PlayVoice keeps a clip from
  /// appearing twice while it waits.
  /// </summary>
  private List<AudioClip> voiceQueue = new List<AudioClip>();
  /// <summary>
  /// Per-currency storage-full lines gathered by AddStorageFullVoiceFX. They stay here until
  /// PlayStorageFullVoiceFX moves them into voiceQueue and empties this list.
  /// </summary>
  private List<AudioClip> storageFullVoiceQueue = new List<AudioClip>();

  /// <summary>
  /// One handle per reminder loop, so a restart can pass the old handle to Die before storing the
  /// new one.
  /// </summary>
  private Coroutine researchVoiceRoutine = null;
  private Coroutine commandPostVoiceRoutine = null;
  private Coroutine hqVoiceRoutine = null;
  private Coroutine uplinkVoiceRoutine = null;

  public const float DefaultVolume = 0.5f;

  /// <summary>
  /// Linear scale for one-shots and voiceSource. Its setter only stores the value and never touches
  /// the mixer, so a change affects only clips started afterward.
  /// </summary>
  private float volume = DefaultVolume;

  /// <summary>
  /// Linear world level. It is also kept so that OnMuteWorldToggle can restore it when unmuting.
  /// </summary>
  private float worldVolume = DefaultVolume;
  public float Volume
  {
    get
    {
      return volume;
    }
    set
    {
      volume = value;
    }
  }
  public float WorldVolume
  {
    get
    {
      return worldVolume;
    }
    set
    {
      worldVolume = value;

      // The value is converted to decibels through SoundUtils.Linear01ToDB before it reaches
      // worldSfxVolume. Without a mixer, only the field changes.
      if (audioMixer != null)
      {
        float vol = SoundUtils.Linear01ToDB(value);
        audioMixer.SetFloat("worldSfxVolume", vol);
      }
    }
  }

  private SoundEventListener soundEventListener = new SoundEventListener();

  /// <summary>
  /// Applies stored settings before the singleton check. When no world value was saved, the world
  /// level falls back to the stored Volume, so a player who set only one slider hears both groups
  /// at that level. soundEventListener gets Awake last, after the instance check.
  /// </summary>
  private void Awake()
  {
    OnMuteUIToggle(PlayerPrefs.GetInt(SettingsPanel.soundFXEnabledPrefKey, 1) == 0);
    Volume = PlayerPrefs.GetFloat(SettingsPanel.soundFXVolumePrefKey, DefaultVolume);

    WorldVolume = PlayerPrefs.GetFloat(SettingsPanel.worldSoundFXVolumePrefKey, Volume);
    // This must run after WorldVolume is set. Both write worldSfxVolume, and the mute state has to
    // be the last write. An unmuted world group gets the stored world level here.
    OnMuteWorldToggle(PlayerPrefs.GetInt(SettingsPanel.worldSoundFXEnabledPrefKey, 1) == 0);

    if (instance == null)
    {
      instance = this;
    }
    else if (instance != this)
    {
      Destroy(gameObject);
    }

    DontDestroyOnLoad(gameObject);

    soundEventListener.Awake();
  }

  /// <summary>
  /// Starts the voice loop, then a reminder loop only for structures the home city already has.
  /// Each reminder first fires after its own random 30 to 120 seconds, so the prompts don't all
  /// start together. Loops for structures built later must be started through the public
  /// Start...VoiceCoroutine methods. With no home city, only the voice loop and soundEventListener
  /// start.
  /// </summary>
  private void Start()
  {
    StartCoroutine(VoiceCoroutine());

    City home = Player.GetCurrentHome();
    if (home != null)
    {
      if (home.HasStructure(StructureType.ResearchLab))
      {
        StartPAResearchLabVoiceCoroutine(UnityEngine.Random.Range(PAStartWaitSecsMin, PAStartWaitSecsMax));
      }
      if (home.HasStructure(StructureType.CommandPost))
      {
        StartPACommandPostVoiceCoroutine(UnityEngine.Random.Range(PAStartWaitSecsMin, PAStartWaitSecsMax));
      }
      if (home.HasStructure(StructureType.Headquarters))
      {
        StartPAHeadquartersVoiceCoroutine(UnityEngine.Random.Range(PAStartWaitSecsMin, PAStartWaitSecsMax));
      }
      if (home.HasStructure(StructureType.SatelliteUplink))
      {
        StartPASatelliteUplinkVoiceCoroutine(UnityEngine.Random.Range(PAStartWaitSecsMin, PAStartWaitSecsMax));
      }
    }

    soundEventListener.Start();
  }

  /// <summary>
  /// On resume (pauseStatus false), both queues are dropped, so lines queued before the resume
  /// aren't played back in a burst.
  /// </summary>
  private void OnApplicationPause(bool pauseStatus)
  {
    if (!pauseStatus)
    {
      voiceQueue.Clear();
      storageFullVoiceQueue.Clear();
    }
  }

  /// <summary>
  /// Mute writes -80 dB and unmute writes 0 dB. The UI group keeps no stored level of its own,
  /// because UI clips are scaled per shot by Volume instead.
  /// </summary>
  public void OnMuteUIToggle(bool muted)
  {
    audioMixer.SetFloat("uiSfxVolume", muted ? -80f : 0f);
  }

  /// <summary>
  /// Unmuting restores the stored worldVolume in decibels rather than 0 dB, so the world slider
  /// setting survives a mute cycle.
  /// </summary>
  public void OnMuteWorldToggle(bool muted)
  {
    audioMixer.SetFloat("worldSfxVolume", muted ? -80f : SoundUtils.Linear01ToDB(worldVolume));
  }

  /// <summary>
  /// Null clips are skipped. A clip plays at Volume on the shared UI source and overlaps anything
  /// already playing there.
  /// </summary>
  public void PlaySingleUISFX(AudioClip clip)
  {
    if (clip != null)
    {
      uiSFXSource.PlayOneShot(clip, volume);
    }
  }

  public void PlaySingleWorldSFX(AudioClip clip)
  {
    if (clip != null)
    {
      worldSFXSource.PlayOneShot(clip, volume);
    }
  }

  /// <summary>
  /// For sounds that belong to a source owned by the caller. The caller supplies the AudioSource,
  /// and Volume still applies.
  /// </summary>
  public void PlaySingleSFX(AudioSource audioSource, AudioClip clip)
  {
    if (clip != null)
    {
      audioSource.PlayOneShot(clip, volume);
    }
  }

  /// <summary>
  /// Multiplies Volume by vol. For example, Volume 0.5 and vol 0.7 give 0.35 on the UI source.
  /// </summary>
  public void PlaySingleSFX(AudioClip clip, float vol)
  {
    uiSFXSource.PlayOneShot(clip, volume * vol);
  }

  public void PlaySingleSFX(AudioSource audioSource, AudioClip clip, float vol)
  {
    audioSource.PlayOneShot(clip, volume * vol);
  }

  /// <summary>
  /// Combat one-shots go to combatSource at Volume. The overload below multiplies in a factor the
  /// same way.
  /// </summary>
  public void PlaySingleCombatSFX(AudioClip clip)
  {
    combatSource.PlayOneShot(clip, volume);
  }

  public void PlaySingleCombatSFX(AudioClip clip, float vol)
  {
    combatSource.PlayOneShot(clip, volume * vol);
  }

  /// <summary>
  /// Polls the queue forever. While either combat panel is active, nothing is dequeued, so lines
  /// pile up and play after combat closes. When a line plays, it is removed at once and the loop
  /// waits for its full length, so queued lines never overlap each other. The fixed poll wait then
  /// follows, leaving a short gap between lines. Without a UI controller, the combat check is
  /// skipped and lines play.
  /// </summary>
  private IEnumerator VoiceCoroutine()
  {
    while (true)
    {
      bool combatPanelActive = false;
      UIController uiController = UIController.GetUIController();
      if (uiController != null)
      {
        // Both panel components are looked up on every poll. Either one being active and enabled
        // is enough to hold the queue.
        CombatPanel combatPanel = uiController.mainHudPanel.combatPanel.GetComponent<CombatPanel>();
        CombatResultsPanel combatResultsPanel = uiController.mainHudPanel.combatResultsPanel.GetComponent<CombatResultsPanel>();
        combatPanelActive = combatPanel.isActiveAndEnabled || combatResultsPanel.isActiveAndEnabled;
      }

      if (!combatPanelActive)
      {
        if (voiceQueue.Count > 0)
        {
          voiceSource.clip = voiceQueue[0];
          voiceSource.volume = volume;
          voiceSource.Play();

          voiceQueue.RemoveAt(0);

          // The wait is fixed from the clip length at this moment. A PlayVoiceImmediate during it
          // cuts this line off but doesn't shorten the wait.
          yield return new WaitForSeconds(voiceSource.clip.length);
        }
      }

      yield return UnityUtils.WaitPointTwoSecond;
    }
  }

  /// <summary>
  /// Duplicates are checked only against lines still waiting. Once a clip has been dequeued to
  /// play, the same clip can be queued again.
  /// </summary>
  public void PlayVoice(AudioClip clip)
  {
    if (clip != null && !voiceQueue.Contains(clip))
    {
      voiceQueue.Add(clip);
    }
  }

  /// <summary>
  /// Skips both the queue and the combat hold. The clip replaces whatever voiceSource is playing,
  /// so battle results and missile alerts are heard at once, even during combat.
  /// </summary>
  public void PlayVoiceImmediate(AudioClip clip)
  {
    voiceSource.clip = clip;
    voiceSource.volume = volume;
    voiceSource.Play();
  }

  public void PlayBuildingStartVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_buildings_start"));
  }

  public void PlayBuildingCompleteVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_buildings_complete"));
  }

  public void PlayBuildingFacilityAdvancedVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_buildings_facility_upgraded"));
  }

  public void PlayBuildingOutpostDeployedVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_buildings_outpost_deployed"));
  }

  public void PlayBuildingOutpostConstructedVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_buildings_outpost_constructed"));
  }

  public void PlayBuildingOutpostUpgradedVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_buildings_outpost_upgraded"));
  }

  public void PlayResearchStartVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_research_start"));
  }

  public void PlayResearchCompleteVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_research_complete"));
  }

  public void PlayUnitStartedSound(UnitType type)
  {
    PlayVoice(SoundUtils.GetUnitStartedSound(type));
  }

  public void PlayUnitCompleteSound(UnitType type)
  {
    PlayVoice(SoundUtils.GetUnitCompleteSound(type));
  }

  public void PlayUnitsHealingStartVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_units_healing_start"));
  }

  public void PlayUnitsHealingCompleteVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_units_healing_complete"));
  }

  public void PlayResourcesStorageFullVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_resources_storage_full"));
  }

  /// <summary>
  /// Only collects the clip, which is also returned to the caller. Nothing plays until
  /// PlayStorageFullVoiceFX runs.
  /// </summary>
  public AudioClip AddStorageFullVoiceFX(CurrencyType type)
  {
    AudioClip clip = SoundUtils.GetStorageFullVoiceFX(type);
    storageFullVoiceQueue.Add(clip);
    return clip;
  }

  /// <summary>
  /// Flushes the batch after RemoveDuplicates. More than three entries become the single generic
  /// storage-full line; otherwise each entry is appended in order. With four currencies full the
  /// player hears one line, and with two the player hears both. These appends go straight into
  /// voiceQueue and bypass PlayVoice.
  /// </summary>
  public void PlayStorageFullVoiceFX()
  {
    storageFullVoiceQueue.RemoveDuplicates();

    int multiplePlayThreshold = 3;
    if (storageFullVoiceQueue.Count > multiplePlayThreshold)
    {
      voiceQueue.Add(ResourceManager.GetVoiceFXResource("vo_resources_storage_full"));
    }
    else
    {
      voiceQueue.AddRange(storageFullVoiceQueue);
    }

    // Cleared after every flush so the next batch starts empty.
    storageFullVoiceQueue.Clear();
  }

  public void PlayCostInsufficientVoiceFX(CurrencyType type)
  {
    PlayVoice(SoundUtils.GetCostInsufficientVoiceFX(type));
  }

  public void PlayCostInsufficientItemsVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_items_insufficient"));
  }

  public void PlayMarchStartedSound(MarchIntent intent)
  {
    PlayVoice(SoundUtils.GetMarchStartedSound(intent));
  }

  public void PlayMarchArrivedSound(MarchIntent intent)
  {
    PlayVoice(SoundUtils.GetMarchArrivedSound(intent));
  }

  public void PlayMarchReturningSound(MarchIntent intent)
  {
    PlayVoice(SoundUtils.GetMarchReturningSound(intent));
  }

  public void PlayMarchCompleteSound(MarchIntent intent)
  {
    PlayVoice(SoundUtils.GetMarchCompleteSound(intent));
  }

  public void PlayHeroLevelUpVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_hero_levelup"));
  }

  public void PlayVIPLevelUpVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_vip_levelup"));
  }

  public void PlayWelcomeToDarkzoneVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_welcome_1b"));
  }

  public void PlayWelcomeBackVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_welcome_2"));
  }

  public void PlayDroneDispatchedVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_drone_dispatched"));
  }

  public void PlayDroneReturningVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_drone_returning"));
  }

  public void PlayDroneReadyVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_drone_ready"));
  }

  public void PlayBattleVictoryVoiceFX()
  {
    PlayVoiceImmediate(ResourceManager.GetVoiceFXResource("vo_battle_victory"));
  }

  public void PlayBattleDefeatVoiceFX()
  {
    PlayVoiceImmediate(ResourceManager.GetVoiceFXResource("vo_battle_defeat"));
  }

  public void PlayMissileSiloDetectedVoiceFX()
  {
    PlayVoiceImmediate(ResourceManager.GetVoiceFXResource("vo_missile_silo_detected"));
  }

  public void PlayMissileSiloCapturedVoiceFX()
  {
    PlayVoiceImmediate(ResourceManager.GetVoiceFXResource("vo_missile_silo_captured"));
  }

  public void PlayMissileLaunchDetectedVoiceFX()
  {
    PlayVoiceImmediate(ResourceManager.GetVoiceFXResource("vo_missile_launch_detected"));
  }

  /// <summary>
  /// Tweens the icon's material to red and back to white over 0.3 s each, repeated 4 times, for
  /// about 2.4 s in total.
  /// </summary>
  private void IconFlash(Image icon)
  {
    Sequence sequence = DOTween.Sequence();
    sequence.Append(icon.material.DOColor(Color.red, 0.3f));
    sequence.Append(icon.material.DOColor(Color.white, 0.3f));
    sequence.SetLoops(4);
  }

  /// <summary>
  /// Queues the reminder first, so the voice is heard even without a UI controller. Only the icon
  /// flash needs the controller and the Barracks world panel.
  /// </summary>
  public void PlayPABarracksVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_pa_barracks"));

    UIController uiController = UIController.GetUIController();
    if (uiController == null)
    {
      return;
    }

    WorldUIController worldUIController = uiController.worldUIController;
    ProductionStructureWorldPanel barracksPanel = worldUIController.GetProductionStructureWorldPanel(StructureType.Barracks);
    IconFlash(barracksPanel.bgIcon);
    IconFlash(barracksPanel.icon);
  }

  /// <summary>
  /// Same pattern as the barracks reminder, flashing the Factory world panel.
  /// </summary>
  public void PlayPAFactoryVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_pa_factory"));

    UIController uiController = UIController.GetUIController();
    if (uiController == null)
    {
      return;
    }

    WorldUIController worldUIController = uiController.worldUIController;
    ProductionStructureWorldPanel factoryPanel = worldUIController.GetProductionStructureWorldPanel(StructureType.Factory);
    IconFlash(factoryPanel.bgIcon);
    IconFlash(factoryPanel.icon);
  }

  public void PlayPAWallVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_pa_walls"));

    UIController uiController = UIController.GetUIController();
    if (uiController == null)
    {
      return;
    }

    WorldUIController worldUIController = uiController.worldUIController;
    ProductionStructureWorldPanel wallPanel = worldUIController.GetProductionStructureWorldPanel(StructureType.Wall);
    IconFlash(wallPanel.bgIcon);
    IconFlash(wallPanel.icon);
  }

  public void PlayPAMedicalBayVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_pa_medical_bay"));

    UIController uiController = UIController.GetUIController();
    if (uiController == null)
    {
      return;
    }

    WorldUIController worldUIController = uiController.worldUIController;
    ProductionStructureWorldPanel medicalBayPanel = worldUIController.GetProductionStructureWorldPanel(StructureType.MedicalBay);
    IconFlash(medicalBayPanel.bgIcon);
    IconFlash(medicalBayPanel.icon);
  }

  /// <summary>
  /// Same pattern as the production reminders, but the panel comes from GetResearchPanel instead of
  /// a structure lookup.
  /// </summary>
  public void PlayPAResearchLabVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_pa_research_lab"));

    UIController uiController = UIController.GetUIController();
    if (uiController == null)
    {
      return;
    }

    WorldUIController worldUIController = uiController.worldUIController;
    ResearchLabPanel researchPanel = worldUIController.GetResearchPanel();
    IconFlash(researchPanel.bgIcon);
    IconFlash(researchPanel.icon);
  }

  /// <summary>
  /// The command post reminder flashes the hero world panel.
  /// </summary>
  public void PlayPACommandPostVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_pa_command_post"));

    UIController uiController = UIController.GetUIController();
    if (uiController == null)
    {
      return;
    }

    WorldUIController worldUIController = uiController.worldUIController;
    HeroWorldPanel heroPanel = worldUIController.GetHeroPanel();
    IconFlash(heroPanel.bgIcon);
    IconFlash(heroPanel.icon);
  }

  /// <summary>
  /// The uplink reminder flashes the drone world panel.
  /// </summary>
  public void PlayPASatelliteUplinkVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_pa_satellite_uplink"));

    UIController uiController = UIController.GetUIController();
    if (uiController == null)
    {
      return;
    }

    WorldUIController worldUIController = uiController.worldUIController;
    DroneWorldPanel dronePanel = worldUIController.GetDronePanel();
    IconFlash(dronePanel.bgIcon);
    IconFlash(dronePanel.icon);
  }

  /// <summary>
  /// Unlike the other reminders, this one only queues the voice and flashes no world panel.
  /// </summary>
  public void PlayPAHeadquartersVoiceFX()
  {
    PlayVoice(ResourceManager.GetVoiceFXResource("vo_pa_headquarters"));
  }

  /// <summary>
  /// A positive startDelay waits once before the first check. The public starter passes -1, so the
  /// first check runs immediately. Each pass reminds only when the home city has a lab and no
  /// research is upgrading. When the player, home or lab is missing, the loop passes its own handle
  /// to Die. Each next check waits a fresh random 180 to 360 seconds.
  /// </summary>
  private IEnumerator PAResearchLabVoiceCoroutine(float startDelay)
  {
    if (startDelay > 0f)
    {
      yield return new WaitForSeconds(startDelay);
    }

    while (true)
    {
      Player player = Player.GetCurrentPlayer();
      City city = Player.GetCurrentHome();
      if (player != null && city != null && city.HasStructure(StructureType.ResearchLab))
      {
        bool upgradingResearch = false;
        // One upgrading research is enough to suppress the reminder, so the scan stops at the
        // first one found.
        foreach (Research research in player.GetResearch())
        {
          if (research.IsUpgrading())
          {
            upgradingResearch = true;
            break;
          }
        }

        if (!upgradingResearch)
        {
          PlayPAResearchLabVoiceFX();
        }
      }
      else
      {
        researchVoiceRoutine = researchVoiceRoutine.Die(this);
      }

      yield return new WaitForSeconds(UnityEngine.Random.Range(PAResearchLabWaitSecsMin, PAResearchLabWaitSecsMax));
    }
  }

  public void StartPAResearchLabVoiceCoroutine()
  {
    StartPAResearchLabVoiceCoroutine(-1f);
  }

  /// <summary>
  /// Passing the old handle to Die before StartCoroutine keeps the field pointing at the new loop.
  /// Calling the public starter again restarts the loop with no initial wait.
  /// </summary>
  private void StartPAResearchLabVoiceCoroutine(float startDelay)
  {
    researchVoiceRoutine = researchVoiceRoutine.Die(this);
    researchVoiceRoutine = StartCoroutine(PAResearchLabVoiceCoroutine(startDelay));
  }

  /// <summary>
  /// Same shape as the research loop. It reminds when the hero's current level reports zero health
  /// or the hero has unspent general skill points. With no hero there is no reminder, but the loop
  /// keeps running.
  /// </summary>
  private IEnumerator PACommandPostVoiceCoroutine(float startDelay)
  {
    if (startDelay > 0f)
    {
      yield return new WaitForSeconds(startDelay);
    }

    while (true)
    {
      Player player = Player.GetCurrentPlayer();
      City city = Player.GetCurrentHome();
      if (player != null && city != null && city.HasStructure(StructureType.CommandPost))
      {
        Hero hero = player.GetHero();
        if (hero != null)
        {
          HeroLevel heroLevel = (HeroLevel)hero.GetCurrentLevel();
          if (heroLevel.GetHealth() == 0 || hero.GetAvailableGeneralSkillPoints() > 0)
          {
            PlayPACommandPostVoiceFX();
          }
        }
      }
      else
      {
        commandPostVoiceRoutine = commandPostVoiceRoutine.Die(this);
      }

      yield return new WaitForSeconds(UnityEngine.Random.Range(PACommandPostWaitSecsMin, PACommandPostWaitSecsMax));
    }
  }

  public void StartPACommandPostVoiceCoroutine()
  {
    StartPACommandPostVoiceCoroutine(-1f);
  }

  private void StartPACommandPostVoiceCoroutine(float startDelay)
  {
    commandPostVoiceRoutine = commandPostVoiceRoutine.Die(this);
    commandPostVoiceRoutine = StartCoroutine(PACommandPostVoiceCoroutine(startDelay));
  }

  /// <summary>
  /// Reminds when HasInactiveOperationsBuff finds an operations skill that is ready to use. The
  /// buff list is read fresh on each pass.
  /// </summary>
  private IEnumerator PAHeadquartersVoiceCoroutine(float startDelay)
  {
    if (startDelay > 0f)
    {
      yield return new WaitForSeconds(startDelay);
    }

    while (true)
    {
      Player player = Player.GetCurrentPlayer();
      City city = Player.GetCurrentHome();
      if (player != null && city != null && city.HasStructure(StructureType.Headquarters))
      {
        List<Buff> playersBuffs = player.GetBuffManager().GetBuffs();

        bool hasInactiveOperationBuff = HasInactiveOperationsBuff(player, playersBuffs);

        if (hasInactiveOperationBuff)
        {
          PlayPAHeadquartersVoiceFX();
        }
      }
      else
      {
        hqVoiceRoutine = hqVoiceRoutine.Die(this);
      }

      yield return new WaitForSeconds(UnityEngine.Random.Range(PAHeadquartersWaitSecsMin, PAHeadquartersWaitSecsMax));
    }
  }

  /// <summary>
  /// Walks OperationsPanel.OperationsSkills in order. A skill is skipped when the player lacks that
  /// research, no mold or level mold exists, the level grants no buffs, or the research is still
  /// cooling down. For the first skill that passes, an empty or null buff list gives true at once.
  /// Otherwise, true needs a player buff from research whose subtype matches one of that level's
  /// buffs and whose expiry is already past. If no skill qualifies, the result is false.
  /// </summary>
  private bool HasInactiveOperationsBuff(Player player, List<Buff> playersBuffs)
  {
    for (int i = 0; i < OperationsPanel.OperationsSkills.Count; i++)
    {
      string researchSubtype = EnumUtils.GetResearchSubtype(OperationsPanel.OperationsSkills[i]);
      Research research = player.GetResearch().Get(researchSubtype);
      if (research == null)
      {
        continue;
      }

      ResearchMold researchMold = MoldManager.Get().GetMold<ResearchMold>(researchSubtype);
      if (researchMold == null)
      {
        continue;
      }

      ResearchLevelMold researchLevelMold = researchMold.GetLevelAt(research.GetLevel());
      if (researchLevelMold == null)
      {
        continue;
      }

      BuffMold[] buffMolds = researchLevelMold.buffs;
      if (buffMolds == null)
      {
        continue;
      }

      // Server time, not local time, is compared with the cooldown and expiry values. For example,
      // now 1000 and CooldownTime 1200 skips the skill.
      long currentTimeSeconds = BelsaNex.ClientFramework.Time.TimerManager.GetServerTimeSeconds();
      if (research.CooldownTime > currentTimeSeconds)
      {
        continue;
      }

      // A player with no buffs at all can't have this skill's buff running, so any skill that gets
      // this far counts.
      if (playersBuffs == null || playersBuffs.Count == 0)
      {
        return true;
      }

      // If the player has buffs but none match this level's subtypes, this skill doesn't count,
      // and the scan moves on to the next skill.
      for (int j = 0; j < playersBuffs.Count; j++)
      {
        Buff buff = playersBuffs[j];
        for (int k = 0; k < buffMolds.Length; k++)
        {
          // The cooldown test here is strict. CooldownTime equal to now passes the skip above but
          // fails here: with now 1000 and CooldownTime 1000, no match is found for this skill. A
          // buff expiring exactly now doesn't count either.
          if (buff.Subtype == buffMolds[k].subtype &&
              buff.Source == (int)BuffSourceType.Research &&
              buff.ExpireTime < currentTimeSeconds &&
              research.CooldownTime < currentTimeSeconds)
          {
            return true;
          }
        }
      }
    }

    return false;
  }

  public void StartPAHeadquartersVoiceCoroutine()
  {
    StartPAHeadquartersVoiceCoroutine(-1f);
  }

  private void StartPAHeadquartersVoiceCoroutine(float startDelay)
  {
    hqVoiceRoutine = hqVoiceRoutine.Die(this);
    hqVoiceRoutine = StartCoroutine(PAHeadquartersVoiceCoroutine(startDelay));
  }

  /// <summary>
  /// Checks only the home city, not the player. The first uplink (index 0) is looked up, and the
  /// reminder plays when its drone is Idle.
  /// </summary>
  private IEnumerator PASatelliteUplinkVoiceCoroutine(float startDelay)
  {
    if (startDelay > 0f)
    {
      yield return new WaitForSeconds(startDelay);
    }

    while (true)
    {
      City city = Player.GetCurrentHome();
      if (city != null && city.HasStructure(StructureType.SatelliteUplink))
      {
        Structure satelliteUplink = city.GetStructureByType(EnumUtils.GetStructureSubtype(StructureType.SatelliteUplink), 0);
        if (satelliteUplink.Drone.GetState() == Drone.DroneState.Idle)
        {
          PlayPASatelliteUplinkVoiceFX();
        }
      }
      else
      {
        uplinkVoiceRoutine = uplinkVoiceRoutine.Die(this);
      }

      yield return new WaitForSeconds(UnityEngine.Random.Range(PASatelliteUplinkWaitSecsMin, PASatelliteUplinkWaitSecsMax));
    }
  }

  public void StartPASatelliteUplinkVoiceCoroutine()
  {
    StartPASatelliteUplinkVoiceCoroutine(-1f);
  }

  private void StartPASatelliteUplinkVoiceCoroutine(float startDelay)
  {
    uplinkVoiceRoutine = uplinkVoiceRoutine.Die(this);
    uplinkVoiceRoutine = StartCoroutine(PASatelliteUplinkVoiceCoroutine(startDelay));
  }

  /// <summary>
  /// Threat announcements go through the queue like other lines. They wait behind earlier lines and
  /// for the combat panels to close.
  /// </summary>
  public void PlayPAIncomingUFOVoiceFX()
  {
    AudioClip clip = ResourceManager.GetVoiceFXResource("vo_pa_ufo_detected");
    PlayVoice(clip);
  }

  public void PlayPAFacilityUnderAttackVoiceFX()
  {
    AudioClip clip = ResourceManager.GetVoiceFXResource("vo_pa_facility_under_attack");
    PlayVoice(clip);
  }

  public void PlayPAFriendlyIncomingVoiceFX()
  {
    AudioClip clip = ResourceManager.GetVoiceFXResource("vo_pa_friendly_incoming");
    PlayVoice(clip);
  }

  public void PlayPAEnemyIncomingVoiceFX()
  {
    AudioClip clip = ResourceManager.GetVoiceFXResource("vo_pa_enemy_incoming");
    PlayVoice(clip);
  }

  public void PlayPADeploymentUnderAttackVoiceFX()
  {
    AudioClip clip = ResourceManager.GetVoiceFXResource("vo_pa_deployment_under_attack");
    PlayVoice(clip);
  }

  public void PlayPAOutpostUnderAttackVoiceFX()
  {
    AudioClip clip = ResourceManager.GetVoiceFXResource("vo_pa_outpost_under_attack");
    PlayVoice(clip);
  }

  /// <summary>
  /// Short UI feedback clips. Each one fetches its clip by name and is dropped silently if the clip
  /// is null.
  /// </summary>
  public void PlayButtonPressSFX()
  {
    PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_button"));
  }

  public void PlaySelectPressSFX()
  {
    PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_select"));
  }

  public void PlayTabPressSFX()
  {
    PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_tab"));
  }

  public void PlayItemUsePressSFX()
  {
    PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_item_use"));
  }

  public void PlayBuyPressSFX()
  {
    PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_buy"));
  }

  public void PlayErrorSFX()
  {
    PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_error"));
  }

  public void PlayWindowCloseSFX()
  {
    PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_window_close"));
  }

  public void PlayWindowOpenSFX()
  {
    PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_window_open"));
  }

  public void PlayCollectResourcesSFX()
  {
    PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_collect_resources"));
  }

  public void PlayCollectRewardSFX()
  {
    PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_collect_reward"));
  }

  public void PlayCollectShardsSFX()
  {
    PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_collect_shards"));
  }

  public void PlayHeroPointUpSFX()
  {
    PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_hero_pointup"));
  }

  public void PlayHeroLevelUpSFX()
  {
    PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_hero_levelup"));
  }

  /// <summary>
  /// Warnings use the scaled overload on uiSFXSource. With Volume 0.5, the attack warning plays at
  /// 0.3.
  /// </summary>
  public void PlayUFOWarningSFX()
  {
    PlaySingleSFX(ResourceManager.GetSoundFXResource("ui_ufo_warning"), UfoWarningVolume);
  }

  public void PlayAttackWarningSFX()
  {
    PlaySingleSFX(ResourceManager.GetSoundFXResource("ui_attack_warning"), AttackWarningVolume);
  }

  public void PlayScoutRadarSFX()
  {
    PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_scout_radar"));
  }

  public void PlayTrainHornSFX()
  {
    PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_train_horn"));
  }

  public void PlayCasinoSpinSFX()
  {
    PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_casino_spin"));
  }

  public void PlayCasinoStopSFX()
  {
    PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_casino_stop"));
  }

  /// <summary>
  /// The note or tier picks a clip through SoundUtils, and a null result is skipped.
  /// </summary>
  public void PlayCasinoNoteSFX(int note)
  {
    PlaySingleUISFX(SoundUtils.GetCasinoNoteSFX(note));
  }

  public void PlayCasinoUpSFX(int tier)
  {
    PlaySingleUISFX(SoundUtils.GetCasinoUpSFX(tier));
  }

  public void PlaySlam1SFX()
  {
    PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_slam_1"));
  }

  /// <summary>
  /// Slam 2 is scaled by 0.7, while slam 1 plays at full Volume.
  /// </summary>
  public void PlaySlam2SFX()
  {
    PlaySingleSFX(ResourceManager.GetSoundFXResource("ui_slam_2"), Slam2Volume);
  }

  public void PlayHQUpgradedSFX()
  {
    PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_hq_upgraded"));
  }

  public void PlayItemEquipSFX()
  {
    PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_item_equip"));
  }

  public void PlayItemUnequipSFX()
  {
    PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_item_unequip"));
  }

  public void PlayItemCraftSFX()
  {
    PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_item_craft"));
  }

  public void PlayItemDisassembleFX()
  {
    PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_item_disassemble"));
  }

  public void PlayItemLootboxSFX()
  {
    PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_item_lootbox"));
  }

  /// <summary>
  /// Structure and silo sounds play on the caller's own AudioSource, so they follow that source's
  /// settings rather than those of uiSFXSource.
  /// </summary>
  public void PlayTowerTurn1SFX(AudioSource audioSource)
  {
    PlaySingleSFX(audioSource, ResourceManager.GetSoundFXResource("tower_turn_01"));
  }

  public void PlayTowerTurn2SFX(AudioSource audioSource)
  {
    PlaySingleSFX(audioSource, ResourceManager.GetSoundFXResource("tower_turn_02"));
  }

  public void PlayDoorOpen1SFX(AudioSource audioSource)
  {
    PlaySingleSFX(audioSource, ResourceManager.GetSoundFXResource("door_open_01"));
  }

  public void PlayDropship1PowerUpSFX(AudioSource audioSource)
  {
    PlaySingleSFX(audioSource, ResourceManager.GetSoundFXResource("amb_dropship_1_powerup"));
  }

  public void PlayDropship1PowerDownSFX(AudioSource audioSource)
  {
    PlaySingleSFX(audioSource, ResourceManager.GetSoundFXResource("amb_dropship_1_powerdown"));
  }

  public void PlayMissileSiloLaunchSFX(AudioSource audioSource)
  {
    PlaySingleSFX(audioSource, ResourceManager.GetSoundFXResource("silo_missile_launch_1"));
  }

  public void PlayMissileSiloIncomingSFX(AudioSource audioSource)
  {
    PlaySingleSFX(audioSource, ResourceManager.GetSoundFXResource("silo_missile_incoming_1"));
  }

  public void PlayMissileSiloImpactSFX(AudioSource audioSource)
  {
    PlaySingleSFX(audioSource, ResourceManager.GetSoundFXResource("silo_missile_impact_1"));
  }

  /// <summary>
  /// Reuses the attack warning clip and its 0.6 factor, but plays them on the caller's source.
  /// </summary>
  public void PlayMissileSiloWarningSFX(AudioSource audioSource)
  {
    PlaySingleSFX(audioSource, ResourceManager.GetSoundFXResource("ui_attack_warning"), AttackWarningVolume);
  }
}
