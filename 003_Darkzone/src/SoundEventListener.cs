/*
 * Plays sounds and voice lines in response to player gameplay events. Awake hooks the GameManager
 * session-init event, and attaches the handlers to PlayerEvents at once if a session already
 * exists. Each later session init detaches and then reattaches the same ten handlers. Each handler
 * casts the event data to its specific args type, picks a case by event type, and calls methods on
 * SoundManager.instance. The class keeps no state of its own beyond these subscriptions.
 */
using BelsaNex.ClientUnity.Core;
using MeltaTro.Data;
using Scripts.AudioUtils;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundEventListener {

    public SoundEventListener() {
    }

    public void Awake() {
        // The init hook covers sessions that start later; the check below wires handlers
        // immediately when a session already exists, rather than waiting for the next init.
        GameManager.Instance.OnSessionInitEvent += OnSessionInit;
        if (GameSession.GetCurrentSession() != null) {
            SetListeners();
        }
    }

    public void Start() {
    }

    private void OnSessionInit(IGameSession session) {
        if (session == null) {
            LogUtils.LogError("GameSession not set");
        }
        // Removing first keeps a repeated init from adding a second copy of each handler. In C#,
        // removing a delegate that is not subscribed does nothing, so the first call is harmless.
        UnsetListeners();
        SetListeners();
    }

    private void SetListeners() {
        // Method-group delegates for the same instance method compare equal, so UnsetListeners
        // removes exactly the handlers added here.
        PlayerEvents playerEvents = PlayerEvents.Get();
        playerEvents.StructureEvent += OnStructureEvent;
        playerEvents.ResearchEvent += OnResearchEvent;
        playerEvents.InsufficientCostEvent += OnInsufficientCostEvent;
        playerEvents.MarchEvent += OnMarchEvent;
        playerEvents.DroneEvent += OnDroneEvent;
        playerEvents.CityEvent += OnCityEvent;
        playerEvents.CollectEvent += OnCollectEvent;
        playerEvents.MissionEvent += OnMissionEvent;
        playerEvents.ObjectiveEvent += OnObjectiveEvent;
        playerEvents.UnitProductionEvent += OnUnitProductionEvent;
    }

    private void UnsetListeners() {
        PlayerEvents playerEvents = PlayerEvents.Get();
        playerEvents.StructureEvent -= OnStructureEvent;
        playerEvents.ResearchEvent -= OnResearchEvent;
        playerEvents.InsufficientCostEvent -= OnInsufficientCostEvent;
        playerEvents.MarchEvent -= OnMarchEvent;
        playerEvents.DroneEvent -= OnDroneEvent;
        playerEvents.CityEvent -= OnCityEvent;
        playerEvents.CollectEvent -= OnCollectEvent;
        playerEvents.MissionEvent -= OnMissionEvent;
        playerEvents.ObjectiveEvent -= OnObjectiveEvent;
        playerEvents.UnitProductionEvent -= OnUnitProductionEvent;
    }

    /// <summary>
    /// Hospital queues play healing voice lines for bulk queued and produced events. Other queues
    /// play start and complete sounds chosen by the unit's type. Any other event type plays
    /// nothing, and the cast throws if e is not ProductionQueueEventArgs.
    /// </summary>
    void OnUnitProductionEvent(object sender, EventArgs e) {
        ProductionQueueEventArgs args = (ProductionQueueEventArgs)e;
        ProductionQueue queue = args.queue;
        if (queue.IsHospital()) {
            if (args.eventType == ProductionEventType.UnitsQueued) {
                SoundManager.instance.PlayUnitsHealingStartVoiceFX();
            } else if (args.eventType == ProductionEventType.UnitsProduced) {
                SoundManager.instance.PlayUnitsHealingCompleteVoiceFX();
            }
        } else {
            if (args.eventType == ProductionEventType.UnitQueued)
                SoundManager.instance.PlayUnitStartedSound(args.unit.UnitType);
            else if (args.eventType == ProductionEventType.UnitCompleted)
                SoundManager.instance.PlayUnitCompleteSound(args.unit.UnitType);
        }
    }

    void OnCollectEvent(object sender, EventArgs e) {
        CollectEventArgs args = (CollectEventArgs)e;
        // Plays the collect sound if any currency was gathered, otherwise the error sound.
        if (args.changeSet.HasCollectedCurrency()) {
            SoundManager.instance.PlayCollectResourcesSFX();
        } else {
            SoundManager.instance.PlayErrorSFX();
        }
        List<String> reachedLimits = args.changeSet.GetCurrencyLimitsReached();
        // Names arrive as strings and are converted to currency types. For example, two currencies
        // at their limit give two TryPlay calls, each passing false, followed by one general
        // storage-full voice below.
        foreach (String currencyType in reachedLimits) {
            ResourceSoundUtils.TryPlayStorageFullVoiceFX(EnumUtils.GetCurrencyType(currencyType), false);
        }
        if (reachedLimits.Count > 0) {
            SoundManager.instance.PlayStorageFullVoiceFX();
        }
    }

    void OnCityEvent(object sender, EventArgs e) {
        CityEventArgs args = (CityEventArgs)e;
        if (args.EventType == CityEventType.OutpostCreated)
            SoundManager.instance.PlayBuildingOutpostConstructedVoiceFX();
    }

    void OnDroneEvent(object sender, EventArgs e) {
        DroneEventArgs args = (DroneEventArgs)e;
        if (args.eventType == DroneEventType.Available) {
            SoundManager.instance.PlayDroneReadyVoiceFX();
        } else if (args.eventType == DroneEventType.Returned) {
            SoundManager.instance.PlayDroneReturningVoiceFX();
        }
    }

    /// <summary>
    /// Marches not owned by the current player, and events flagged Silent, play nothing.
    /// </summary>
    void OnMarchEvent(object sender, EventArgs e) {
        MarchEventArgs args = (MarchEventArgs)e;
        March march = args.March;
        if (!march.IsOwnedByCurrentPlayer() || args.Silent) {
            return;
        }
        switch (args.EventType) {
            case MarchEventArgs.MarchEventType.MarchComplete:
                SoundManager.instance.PlayMarchCompleteSound(march.Intent);
                break;
            // Recall and returning share one sound, chosen by the march intent.
            case MarchEventArgs.MarchEventType.MarchRecall:
            case MarchEventArgs.MarchEventType.MarchReturning:
                SoundManager.instance.PlayMarchReturningSound(march.Intent);
                break;
            case MarchEventArgs.MarchEventType.MarchStart:
                // A Build march start plays the outpost-deployed voice in place of the usual start
                // sound. Event types not listed in the switch stay silent.
                if (march.Intent == MarchIntent.Build) {
                    SoundManager.instance.PlayBuildingOutpostDeployedVoiceFX();
                } else {
                    SoundManager.instance.PlayMarchStartedSound(march.Intent);
                }
                break;
            case MarchEventArgs.MarchEventType.MarchInteract:
                SoundManager.instance.PlayMarchArrivedSound(march.Intent);
                break;
        }
    }

    void OnInsufficientCostEvent(object sender, EventArgs e) {
        // The cost comes from the sender, not from e. Currency costs play a voice chosen by their
        // subtype's currency type, item costs play a generic voice, and other cost kinds play
        // nothing.
        Cost cost = (Cost)(sender);
        if (cost.IsCurrency()) {
            SoundManager.instance.PlayCostInsufficientVoiceFX(EnumUtils.GetCurrencyType(cost.TargetSubtype));
        } else if (cost.IsItem()) {
            SoundManager.instance.PlayCostInsufficientItemsVoiceFX();
        }
    }

    void OnStructureEvent(object sender, EventArgs e) {
        if (SoundManager.instance == null) return;
        StructureEventArgs args = (StructureEventArgs)e;
        if (args.EventType == StructureEventType.StructureConstructionStarted) {
            SoundManager.instance.PlayBuildingStartVoiceFX();
        } else if (args.EventType == StructureEventType.StructureConstructionCompleted) {
            // When an outpost completes, a voice plays only for an upgrade, meaning its level is
            // above 1. Outpost creation has its own voice in OnCityEvent.
            Structure structure = args.Structure;
            if (structure.IsOutpost()) {
                if (structure.GetLevel() > 1) {
                    SoundManager.instance.PlayBuildingOutpostUpgradedVoiceFX();
                }
            } else {
                // For non-outposts, the general completion voice always plays. The type-specific
                // line below needs a current home city.
                SoundManager.instance.PlayBuildingCompleteVoiceFX();
                var city = Player.GetCurrentHome();
                if (city != null) {
                    switch (structure.StructureType) {
                        case StructureType.Headquarter:
                            // Headquarters always plays the facility-advanced voice, and adds the
                            // PA coroutine only at level 1.
                            SoundManager.instance.PlayBuildingFacilityAdvancedVoiceFX();
                            if (structure.GetLevel() == 1)
                                SoundManager.instance.StartPAHeadquartersVoiceCoroutine();
                            break;
                        case StructureType.ResearchLab:
                            // Each other listed type starts its PA line only when
                            // city.HasOneLevelOneStructure returns true for that type. Unlisted
                            // types get only the general completion voice.
                            if (city.HasOneLevelOneStructure(StructureType.ResearchLab))
                                SoundManager.instance.StartPAResearchLabVoiceCoroutine();
                            break;
                        case StructureType.Barracks:
                            if (city.HasOneLevelOneStructure(StructureType.Barracks))
                                SoundManager.instance.PlayPABarracksVoiceFX();
                            break;
                        case StructureType.Factory:
                            if (city.HasOneLevelOneStructure(StructureType.Factory))
                                SoundManager.instance.PlayPAFactoryVoiceFX();
                            break;
                        case StructureType.CommandPost:
                            if (city.HasOneLevelOneStructure(StructureType.CommandPost))
                                SoundManager.instance.StartPACommandPostVoiceCoroutine();
                            break;
                        case StructureType.MedicalBay:
                            if (city.HasOneLevelOneStructure(StructureType.MedicalBay))
                                SoundManager.instance.PlayPAMedicalBayVoiceFX();
                            break;
                        case StructureType.Wall:
                            if (city.HasOneLevelOneStructure(StructureType.Wall))
                                SoundManager.instance.PlayPAWallVoiceFX();
                            break;
                        case StructureType.SatelliteUplink:
                            if (city.HasOneLevelOneStructure(StructureType.SatelliteUplink))
                                SoundManager.instance.StartPASatelliteUplinkVoiceCoroutine();
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }

    void OnResearchEvent(object sender, EventArgs e) {
        if (SoundManager.instance == null) return;
        // Only the start and completion of research produce a voice; other research event types
        // are ignored.
        ResearchEventArgs args = (ResearchEventArgs)e;
        if (args.EventType == ResearchEventType.ResearchStarted) {
            SoundManager.instance.PlayResearchStartVoiceFX();
        } else if (args.EventType == ResearchEventType.ResearchCompleted) {
            SoundManager.instance.PlayResearchCompleteVoiceFX();
        }
    }

    void OnMissionEvent(object sender, EventArgs e) {
        Player currentPlayer = Player.GetCurrentPlayer();
        if (currentPlayer == null) return;
        // Using as returns null for other args types, so a mismatched event is ignored here rather
        // than throwing as the casts in the other handlers would.
        MissionEventArgs mEventArgs = e as MissionEventArgs;
        if (mEventArgs == null) return;
        if (mEventArgs.EventType == MissionEventArgs.MissionEventType.Start) {
            SoundManager.instance.PlayVoice(ResourceManager.GetVoiceFXResource("vo_missions_started"));
        } else if (mEventArgs.EventType == MissionEventArgs.MissionEventType.Complete || mEventArgs.EventType == MissionEventArgs.MissionEventType.InstantComplete) {
            SoundManager.instance.PlayVoice(ResourceManager.GetVoiceFXResource("vo_missions_complete"));
        }
    }

    void OnObjectiveEvent(object sender, EventArgs e) {
        Player currentPlayer = Player.GetCurrentPlayer();
        if (currentPlayer == null) return;
        ObjectiveEventArgs oeArgs = e as ObjectiveEventArgs;
        if (oeArgs == null) return;
        if (oeArgs.EventType == ObjectiveEventArgs.ObjectiveEventType.Complete) {
            // The null-checked chain skips objectives with no category or subtype. Only a
            // case-sensitive match of the subtype with "category6" plays the voice.
            if (oeArgs.Objective != null && oeArgs.Objective.Category != null && oeArgs.Objective.Category.Subtype != null && oeArgs.Objective.Category.Subtype.Equals("category6")) {
                SoundManager.instance.PlayVoice(ResourceManager.GetVoiceFXResource("vo_missions_objective_complete"));
            }
        }
    }
}
