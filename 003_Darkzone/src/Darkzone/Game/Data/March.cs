/*
 * Models one troop movement on the world map, from a start tile to a destination tile, through the
 * Staging, Marching, Interacting and Returning stages. A march is built either from a server mold
 * or locally through Create. Start works out timing from distance and the slowest member, takes
 * units out of the staging city and charges delivery costs. Stage timing lives in StageStartTime
 * and stageCompleteTime as server-time seconds, and GetProgress, Boost and the recall and return
 * methods read or rewrite that pair. Complete and Destroy end the march, guarded by the completed
 * flag. Every state change is announced through FireEvent, and most stat, currency and completion
 * paths need the owner to be set first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Darkzone.Game.Data.Json;
using Darkzone.Game.Scene;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Data.Prerequisite;
using UnityEngine;

namespace Darkzone.Game.Data {
    /// <summary>
    /// Holds two kinds of state: locally built state (owner, staging city, applied item, capacity
    /// modifier) and fields that are filled only from a server mold (the underscore-prefixed
    /// network fields).
    /// </summary>
    public class March : GameData, IPowerContributor {
        /// <summary>
        /// Fallback base speeds for the scout, delivery and rally intents. The Get...MarchSpeed
        /// helpers use them when there is no server config or the config has no value for the key.
        /// </summary>
        public static readonly int MarchScoutSpeed = 40;
        public static readonly int MarchDeliverySpeed = 4;
        public static readonly int MarchRallySpeed = 3;

        /// <summary>
        /// Server-time seconds at which the current stage ends. It is written through
        /// SetStageCompleteTime, and Boost also changes it directly.
        /// </summary>
        private long stageCompleteTime;

        /// <summary>
        /// Base multiplier for march capacity. IncreaseCapacity adds to it, and
        /// GetMarchCapacityModifier adds any staging item boost on top at read time.
        /// </summary>
        private float marchCapacityModifier = 1.0f;
        public List<Currency> currencies;
        public List<Unit> units;
        /// <summary>
        /// Grid nodes the path crosses. Create computes them once the coordinates are set, and
        /// Update replaces the whole list with the incoming march's list.
        /// </summary>
        public List<GridNode> intersects;
        /// <summary>
        /// Per-player unit groups, matched by their Owner uid. UpdateUnitsFromCombat uses them
        /// instead of units when the intent is Rally.
        /// </summary>
        public List<UnitGroup> unitGroups;
        /// <summary>
        /// Only the city overload of Create sets this. Start removes each march unit from it, and
        /// GetStagingCity hands it out only while staging.
        /// </summary>
        private City stagingCity;
        /// <summary>
        /// Item subtype picked during staging. Only the two capacity item subtypes change the
        /// capacity math.
        /// </summary>
        private string appliedItemSubtype;
        /// <summary>
        /// The mold constructor leaves this unset, so a march built from server data needs SetOwner
        /// before any path that reads owner stats, currencies, cities or inventory.
        /// </summary>
        private Player owner;
        private MarchStage stage;
        /// <summary>
        /// Set by the first Complete or Destroy. Any later call to either one logs an error and
        /// returns without doing anything.
        /// </summary>
        private bool completed = false;
        public static readonly String MobileOutpostVehicleItem = "mobile_outpost_vehicle";

        // Network data
        private string _carrier_subtype = null;
        private int _carrier_level = 0;
        /// <summary>
        /// Copied from the mold. Start overwrites it with the destination location after the start
        /// event has fired.
        /// </summary>
        public Location _location = null;
        private string _alliance_name = null;
        private string _alliance_tag = null;

        /// <summary>
        /// Starts with empty lists and a CarrierId that holds no id. This lets AddRange, the
        /// count-based Has checks and HasCarrier work before any data is loaded.
        /// </summary>
        public March(string type, string subtype) : base(type, subtype) {
            currencies = new List<Currency>();
            units = new List<Unit>();
            intersects = new List<GridNode>();
            unitGroups = new List<UnitGroup>();
            CarrierId = new UniqueIdObject();
        }

        /// <summary>
        /// Builds a march from a server snapshot. The integer intent and stage are cast to their
        /// enums. A carrier id is copied only when the mold flags one, so HasCarrier stays false
        /// otherwise. The owner and staging city are not set here.
        /// </summary>
        public March(MarchMold mold) : this(mold.type, mold.subtype) {
            Id = mold.id;
            if (mold.hasCarrierId) {
                CarrierId.SetUniqueId(mold.carrier_id);
            }
            Intent = (MarchIntent) mold.intent;
            SetStage((MarchStage) mold.stage);
            StartX = mold.start_x;
            StartY = mold.start_y;
            DestinationX = mold.destination_x;
            DestinationY = mold.destination_y;
            DestinationName = mold.destination_name;
            DestinationSubtype = mold.destination_subtype;
            StageStartTime = mold.stage_start_ts;
            SetStageCompleteTime(mold.stage_complete_ts);
            FreeRecall = mold.free_recall;
            Hero = (Hero) mold.hero;
            CopyArrayToList(mold.currencies, currencies);
            CopyArrayToList(mold.units, units);
            CopyArrayToList(mold.intersects, intersects);
            CopyArrayToList(mold.unit_groups, unitGroups);
            AllianceUid = mold.alliance;
            GatherModifier = mold.gather_modifier;

            // Network data
            _carrier_subtype = mold._carrier_subtype;
            _carrier_level = mold._carrier_level;
            _location = (Location) mold._location;
            _alliance_name = mold._alliance_name;
            _alliance_tag = mold._alliance_tag;
        }

        public long Id { get; set; }
        public UniqueIdObject CarrierId { get; set; }
        public MarchIntent Intent { get; set; }

        /// <summary>
        /// Read-only; the only way to change the stage is SetStage.
        /// </summary>
        public MarchStage Stage {
            get { return stage; }
        }

        public int StartX { get; set; }
        public int StartY { get; set; }
        public int DestinationX { get; set; }
        public int DestinationY { get; set; }
        public String DestinationName { get; set; }
        public String DestinationSubtype { get; set; }
        public long StageStartTime { get; set; }

        /// <summary>
        /// Read-only; change it through SetStageCompleteTime or Boost.
        /// </summary>
        public long StageCompleteTime {
            get { return stageCompleteTime; }
        }

        public bool FreeRecall { get; set; }
        public long AllianceUid { get; set; }
        public float GatherModifier { get; set; }
        public Hero Hero { get; set; }

        // Network data
        public string NetworkCarrierSubtype {
            get { return _carrier_subtype; }
        }

        public int NetworkCarrierLevel {
            get { return _carrier_level; }
        }

        // Network data
        public string NetworkAllianceName {
            get { return _alliance_name; }
        }

        public string NetworkAllianceTag {
            get { return _alliance_tag; }
        }

        /// <summary>
        /// Creates a staging march between explicit coordinates with no staging city. Intersects
        /// are computed last because GetIntersectingGrids reads the coordinates already stored on
        /// the march.
        /// </summary>
        public static March Create(Player owner, int startX, int startY, int x, int y, MarchIntent intent) {
            March march = new March("march", "march");
            march.StartX = startX;
            march.StartY = startY;
            march.DestinationX = x;
            march.DestinationY = y;
            march.Intent = intent;
            march.SetStage(MarchStage.Staging);
            march.owner = owner;
            march.intersects = MarchUtils.GetIntersectingGrids(march);
            return march;
        }

        /// <summary>
        /// Same as the coordinate overload, but the start tile is taken from the city. The city is
        /// also remembered so Start can pull the march units out of it.
        /// </summary>
        public static March Create(City city, Player owner, int x, int y, MarchIntent intent) {
            March march = new March("march", "march");
            march.StartX = city.X;
            march.StartY = city.Y;
            march.DestinationX = x;
            march.DestinationY = y;
            march.Intent = intent;
            march.SetStage(MarchStage.Staging);
            march.stagingCity = city;
            march.owner = owner;
            march.intersects = MarchUtils.GetIntersectingGrids(march);
            return march;
        }

        public void SetStageCompleteTime(long completeTime) {
            stageCompleteTime = completeTime;
        }

        /// <summary>
        /// Rewrites survivors from combat results. For each troop entry, a Rally march edits the
        /// group of that entry's player and skips entries that have no group. Any other intent
        /// edits its own units list. The list is walked backwards so RemoveAt does not skip the
        /// next item. A unit whose subtype is missing from the combat data is dropped. Otherwise
        /// its quantity becomes the combat quantity minus deaths, for example 100 - 30 = 70, and it
        /// is dropped if the result is 0 or less.
        /// </summary>
        public void UpdateUnitsFromCombat(MarchArmy army) {
            if (owner == null) {
                LogUtils.LogError("Owner was not set, unable to update march with unit losses");
                return;
            }

            List<MarchTroopCombatData> troopData = army.troopData;
            for (int i = 0; i < troopData.Count; i++) {
                MarchTroopCombatData data = troopData[i];
                List<Unit> unitList = null;
                if (Intent == MarchIntent.Rally) {
                    UnitGroup group = GetUnitGroup(data.playerUid);
                    if (group == null) {
                        continue;
                    }
                    unitList = group.units;
                } else {
                    unitList = units;
                }

                for (int j = unitList.Count - 1; j >= 0; j--) {
                    Unit marchUnit = unitList[j];
                    Unit combatUnit = data.units.Get(marchUnit.Subtype);
                    if (combatUnit == null) {
                        unitList.RemoveAt(j);
                    } else {
                        long quantity = combatUnit.Quantity - data.GetDeaths(marchUnit.Subtype);
                        if (quantity <= 0) {
                            unitList.RemoveAt(j);
                        } else {
                            marchUnit.Quantity = quantity;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends the event first to PlayerController. It then also goes to the world map march
        /// controller, but only when a game scene with a world map controller exists.
        /// </summary>
        private void FireEvent(MarchEventArgs.MarchEventType eventType) {
            MarchEventArgs e = new MarchEventArgs(owner, this, eventType);
            PlayerController.FireMarchEvent(e);
            GameScene scene = GameScene.Get();
            if (scene != null && scene.worldMapController != null) {
                scene.worldMapController.marchController.HandleMarchDelegate(e);
            }
        }

        /// <summary>
        /// Merges a newer server copy into this one. If this march is still Marching, at least 95%
        /// of the way, and the incoming copy is not yet Interacting, Interact runs first so the
        /// interact event still fires. That event sees the old timing, because the fields are
        /// copied only afterwards. Units, currencies and hero are not copied. Resume then fires
        /// MarchResume with the new data.
        /// </summary>
        public void Update(March march) {
            if (stage == MarchStage.Marching && GetProgress() >= 0.95f && march.stage != MarchStage.Interacting) {
                Interact();
            }

            Intent = march.Intent;
            SetStage(march.Stage);
            StageStartTime = march.StageStartTime;
            SetStageCompleteTime(march.StageCompleteTime);
            StartX = march.StartX;
            StartY = march.StartY;
            DestinationX = march.DestinationX;
            DestinationY = march.DestinationY;
            intersects = march.intersects;
            Resume();
        }

        /// <summary>
        /// Switches to Interacting using timing sent by the server. Unlike Interact, it plays the
        /// arrival sound without checking the owner or the intent, and it fires no event.
        /// </summary>
        public void SetInteracting(long stageStartTime, long stageCompleteTime) {
            SetStage(MarchStage.Interacting);
            StageStartTime = stageStartTime;
            SetStageCompleteTime(stageCompleteTime);

            if (SoundManager.instance != null) {
                SoundManager.instance.PlayMarchArrivedSound(Intent);
            }
        }

        /// <summary>
        /// Sends the march home over a full-length leg. It fires MarchRecall rather than
        /// MarchReturn, with the return sound.
        /// </summary>
        public void InteractFailed() {
            Return(true);
        }

        public bool HasCarrier() {
            return CarrierId.HasUniqueId();
        }

        public bool IsOwnedByCurrentPlayer() {
            return owner != null && owner.IsCurrentPlayer();
        }

        public Player GetOwner() {
            return owner;
        }

        public void SetOwner(Player player) {
            owner = player;
        }

        /// <summary>
        /// Compares whole seconds with server time, so a complete time of 0 counts as complete at
        /// once.
        /// </summary>
        public bool IsStageComplete() {
            return StageCompleteTime <= TimerManager.GetServerTimeSeconds();
        }

        /// <summary>
        /// True when the start and destination tiles match; CalculateMarchDuration then returns 0.
        /// </summary>
        public bool IsInstant() {
            return (StartX == DestinationX && StartY == DestinationY);
        }

        /// <summary>
        /// Order matters here. The stage is set first, and the duration is computed while the units
        /// are still in the march's list, because speed comes from them. Units are then removed
        /// from the staging city, but the march keeps its own copies. The hero leaves its
        /// structure, and a hostile intent from the current player cancels the home shield.
        /// Delivery costs are charged before MarchStart fires. _location is updated last.
        /// </summary>
        public void Start() {
            SetStage(MarchStage.Marching);
            StageStartTime = TimerManager.GetServerTimeSeconds();
            SetStageCompleteTime(StageStartTime + CalculateMarchDuration());

            if (Hero != null && Hero.Structure != null) {
                Hero.Structure.RemoveHero(Hero);
                if (IsOwnedByCurrentPlayer()) {
                    PlayerController.FireHeroEvent(new HeroEventArgs(Hero, HeroEventArgs.HeroEventType.Deployed));
                }
            }

            for (int i = 0; i < units.Count; i++) {
                stagingCity.RemoveUnits(units[i]);
            }

            // Cancel shield if we are using a city to start hostile march
            if (MarchUtils.IsHostileIntent(Intent) && IsOwnedByCurrentPlayer()) {
                Player player = Player.GetCurrentPlayer();
                if (player != null && player.Controller != null) {
                    City home = player.GetHome();
                    if (home.HasShield()) {
                        player.Controller.CancelShield(home);
                    }
                }
            }

            if (Intent == MarchIntent.Delivery) {
                DeductDeliveryCosts();
            }

            FireEvent(MarchEventArgs.MarchEventType.MarchStart);

            if (IsOwnedByCurrentPlayer()) {
                if (Intent == MarchIntent.Build) {
                    if (SoundManager.instance != null) {
                        SoundManager.instance.PlayBuildingOutpostDeployedVoiceFX();
                    }
                } else {
                    if (SoundManager.instance != null) {
                        SoundManager.instance.PlayMarchStartedSound(Intent);
                    }
                }
            }

            _location = GetDestinationLocation();
        }

        /// <summary>
        /// Charges each carried currency plus tax, with the tax rounded up. For example, a quantity
        /// of 999 with a modifier of 0.15 gives a tax of ceil(149.85) = 150 and a cost of 1149.
        /// When CanSubtract fails, the shortfall is logged and Subtract is still called.
        /// </summary>
        private void DeductDeliveryCosts() {
            float taxModifier = owner.GetStatValue("march_currency_tax_modifier");
            for (int i = 0; i < currencies.Count; i++) {
                Currency currency = currencies[i];
                long taxAmount = (long) Math.Ceiling(currency.Quantity * taxModifier);
                long costAmount = currency.Quantity + taxAmount;
                if (!owner.CurrencySet.CanSubtract(currency.Subtype, costAmount)) {
                    LogUtils.LogError("Unable to take enough delivery costs: " + currency.Subtype + "Total: " 
                                        + costAmount + " Tax: " + taxAmount);
                }
                owner.CurrencySet.Subtract(currency.Subtype, costAmount);
            }
        }

        public void Resume() {
            FireEvent(MarchEventArgs.MarchEventType.MarchResume);
        }

        private bool IgnoreReturnStage(MarchIntent intent) {
            return (intent == MarchIntent.Assist || intent == MarchIntent.Transfer || intent == MarchIntent.Build);
        }

        /// <summary>
        /// Never negative; once the stage time has passed, it reads 0.
        /// </summary>
        public long GetStageTimeRemaining() {
            return Math.Max (StageCompleteTime - TimerManager.GetServerTimeSeconds (), 0);
        }

        /// <summary>
        /// Local move to Interacting. The arrival sound plays only for the current player's own
        /// marches and is skipped for Gather, Contest and Secure. MarchInteract always fires.
        /// </summary>
        public void Interact() {
            SetStage(MarchStage.Interacting);

            if (IsOwnedByCurrentPlayer()) {
                if (Intent != MarchIntent.Gather
                    && Intent != MarchIntent.Contest
                    && Intent != MarchIntent.Secure) {
                    if (SoundManager.instance != null) {
                        SoundManager.instance.PlayMarchArrivedSound(Intent);
                    }
                }
            }

            FireEvent(MarchEventArgs.MarchEventType.MarchInteract);
        }

        /// <summary>
        /// With adjustTime set and time still left, the trip home takes as long as the march has
        /// already travelled. Example: a duration of 600 and progress of 0.25 give completeTime
        /// 150, start at now - 450 and complete at now + 150. The return leg therefore reads 0.75
        /// done at once. Progress is read before any time is changed, because SetStage does not
        /// touch the timing. In every other case the return takes a full duration.
        /// </summary>
        public void RecallByPlayer(bool adjustTime) {
            SetStage(MarchStage.Returning);
            long currentTime = TimerManager.GetServerTimeSeconds();
            if (adjustTime && StageCompleteTime > currentTime) {
                float progress = GetProgress();
                long marchDuration = CalculateMarchDuration();
                long completeTime = (long)Math.Floor(marchDuration * progress);
                StageStartTime = TimerManager.GetServerTimeSeconds() - (marchDuration - completeTime);
                SetStageCompleteTime(TimerManager.GetServerTimeSeconds() + completeTime);
            } else {
                StageStartTime = TimerManager.GetServerTimeSeconds();
                SetStageCompleteTime(TimerManager.GetServerTimeSeconds() + CalculateMarchDuration());
            }

            FireEvent(MarchEventArgs.MarchEventType.MarchRecall);

            if (IsOwnedByCurrentPlayer()) {
                if (SoundManager.instance != null) {
                    SoundManager.instance.PlayMarchReturningSound(Intent);
                }
            }
        }

        /// <summary>
        /// Ordinary return after the stage ends: fires MarchReturn and plays the return sound.
        /// </summary>
        public void Return() {
            Return(false);
        }

        /// <summary>
        /// Always gives the return leg a full march duration from now, whatever the current
        /// progress. recall only chooses between the MarchRecall and MarchReturn events, and
        /// playReturnSound can suppress the owner's sound.
        /// </summary>
        private void Return(bool recall, bool playReturnSound = true) {
            SetStage(MarchStage.Returning);
            StageStartTime = TimerManager.GetServerTimeSeconds();
            SetStageCompleteTime(TimerManager.GetServerTimeSeconds() + CalculateMarchDuration());

            FireEvent(recall ? MarchEventArgs.MarchEventType.MarchRecall : MarchEventArgs.MarchEventType.MarchReturn);

            if (playReturnSound) {
                if (IsOwnedByCurrentPlayer()) {
                    if (SoundManager.instance != null) {
                        SoundManager.instance.PlayMarchReturningSound(Intent);
                    }
                }
            }
        }

        /// <summary>
        /// Marching with FreeRecall is allowed until the stage time has passed. Otherwise a
        /// marching march needs a march_recall item, except when isDisplay asks only whether to
        /// show the option. Interacting allows recall only for Gather, Contest and Secure before
        /// the stage ends. Every other stage returns false.
        /// </summary>
        public bool CanRecall(bool isDisplay) {
            if (stage == MarchStage.Marching && FreeRecall) {
                return !IsStageComplete();
            } else if (Stage == MarchStage.Marching) {
                if (isDisplay) {
                    return true;
                }
                return owner.Inventory.HasItem("march_recall");
            } else if (Stage == MarchStage.Interacting) {
                return !IsStageComplete()
                       && (Intent == MarchIntent.Gather
                           || Intent == MarchIntent.Contest
                           || Intent == MarchIntent.Secure);
            }
            return false;
        }

        /// <summary>
        /// Ends the march without returning currencies, units or hero to the player. It shares the
        /// completed guard with Complete.
        /// </summary>
        public void Destroy() {
            if (completed) {
                LogUtils.LogError("March " + Id + " with intent: " + Intent + " was already completed!");
                return;
            }

            completed = true;
            owner.RemoveMarch(this);
            FireEvent (MarchEventArgs.MarchEventType.MarchComplete);
        }

        /// <summary>
        /// Finishes a march. Carried currencies are added to any owner. Units and the hero go back
        /// only for the current player: first to the city at the start tile, then to the home city
        /// if that fails. The hero goes to the primary hero structure, or to the first structure if
        /// there is none. A JoinRally march also clears the rallied units at its destination. The
        /// march is then removed and MarchComplete fires.
        /// </summary>
        public void Complete(bool playSound = true) {
            if (completed) {
                LogUtils.LogError("March " + Id + " with intent: " + Intent + " was already completed!");
                return;
            }

            completed = true;
            // Add currency to players total
            if (HasCurrency()) {
                for (int i = 0; i < currencies.Count; i++) {
                    owner.CurrencySet.Add(currencies[i]);
                }
            }

            // Add units back to the starting city
            if (IsOwnedByCurrentPlayer()) {
                City city = owner.GetCity(StartX, StartY);
                if (city == null) {
                    LogUtils.LogWarning("City not found returning march to home city.");
                    city = owner.GetHome();
                }
                if (HasUnits()) {
                    if (city == null) {
                        LogUtils.LogError("Player had no home city, units not returned!");
                    } else {
                        for (int i = 0; i < units.Count; i++) {
                            city.AddUnits(units[i]);
                        }
                    }
                    // If the march was a rally join, the units need to be removed from the rally owner
                    if (Intent == MarchIntent.JoinRally) {
                        owner.RemoveRalliedUnits(DestinationX, DestinationY);
                    }
                }

                // Add hero back to home city structure
                if (HasHero()) {
                    if (city == null) {
                        LogUtils.LogError("Player had no home city, hero not returned!");
                    } else {
                        Structure structure = city.GetPrimaryHeroStructure();
                        if (structure == null) {
                            LogUtils.LogError("City does not have a hero structure!");
                            List<Structure> structures = city.GetStructures();
                            if (structures != null && structures.Count > 0) {
                                structure = structures[0];
                            } else {
                                LogUtils.Log("Player had no structures, hero not returned!");
                            }
                        }
                        if (structure != null) {
                            structure.AddHero(Hero);
                            PlayerController.FireHeroEvent(new HeroEventArgs(Hero, HeroEventArgs.HeroEventType.Stationed));
                        }
                    }
                }
            }

            owner.RemoveMarch(this);
            FireEvent(MarchEventArgs.MarchEventType.MarchComplete);

            if (playSound) {
                if (IsOwnedByCurrentPlayer()) {
                    if (SoundManager.instance != null) {
                        SoundManager.instance.PlayMarchCompleteSound(Intent);
                    }
                }
            }
        }

        public bool HasHero() {
            return Hero != null;
        }

        public bool HasUnits() {
            return units != null && units.Count > 0;
        }

        public bool HasUnitGroups() {
            return unitGroups != null && unitGroups.Count > 0;
        }

        public bool HasCurrency() {
            return currencies != null && currencies.Count > 0;
        }

        /// <summary>
        /// Appends the list as given; entries that share a subtype are not merged.
        /// </summary>
        public void AddUnits(List<Unit> units) {
            this.units.AddRange(units);
        }

        public void AddUnitGroups(List<UnitGroup> unitGroups) {
            this.unitGroups.AddRange(unitGroups);
        }

        /// <summary>
        /// Sets an absolute quantity, not a delta. A quantity of 0 removes the unit or does nothing
        /// if it is absent. A new unit is owned by the current player's uid, not by the march
        /// owner.
        /// </summary>
        public void AdjustUnit(string unitSubtype, long quantity) {
            Unit unit = units.Get(unitSubtype);
            if (unit == null) {
                if (quantity == 0) {
                    return;
                }
                units.Add(Unit.Create(unitSubtype, Player.GetCurrentPlayer().UniqueId, quantity));
            } else {
                if (quantity == 0) {
                    units.Remove(unit);
                } else {
                    unit.Quantity = quantity;
                }
            }
        }

        /// <summary>
        /// Same rules as AdjustUnit: absolute quantity, and 0 removes the currency or does nothing
        /// if it is absent.
        /// </summary>
        public void AdjustCurrency(string currencySubtype, long quantity) {
            Currency currency = currencies.Get(currencySubtype);
            if (currency == null) {
                if (quantity == 0) {
                    return;
                }
                currency = Currency.Create(currencySubtype, quantity);
                currencies.Add(currency);
            } else {
                if (quantity == 0) {
                    currencies.Remove(currency);
                } else {
                    currency.Set(quantity);
                }
            }
        }

        /// <summary>
        /// Moves both ends of the stage toward now by the same fraction, so the shown progress
        /// stays the same while the remaining time shrinks. Example: start 1000, complete 1600, now
        /// 1200 and amount 0.5 give complete 1400 and start 1100. Progress is 200/600 before and
        /// 100/300 after. The complete time is written directly to the field.
        /// </summary>
        public void Boost(float amount) {
            if (Stage != MarchStage.Marching && Stage != MarchStage.Returning) {
                LogUtils.LogError("Cannot boost a march in stage: " + Stage);
                return;
            }

            long now = TimerManager.GetServerTimeSeconds();
            long timePast = Math.Max(now - StageStartTime, 0);
            long timeRemaining = (long)Math.Floor((stageCompleteTime - now) * amount);
            stageCompleteTime -= timeRemaining;
            long timeToRemove = (long)Math.Floor(timePast * amount);
            StageStartTime += timeToRemove;
        }

        /// <summary>
        /// Only meaningful while staging. It checks for one of the two recognised capacity item
        /// subtypes.
        /// </summary>
        public bool IsCapacityBoostedByItem() {
            if (Stage != MarchStage.Staging) {
                LogUtils.LogWarning("Don't use this outside staging, stage: " + Stage);
                return false;
            }
            if (appliedItemSubtype == null) {
                return false;
            } else if (appliedItemSubtype.Equals("march_25_percent_capacity")) {
                return true;
            } else if (appliedItemSubtype.Equals("march_50_percent_capacity")) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Owner's base unit capacity times the modifier, rounded down. For example, 10000 with a
        /// modifier of 1.25 gives 12500.
        /// </summary>
        public long GetMarchCapacity() {
            long marchCapacity = MarchUtils.GetMarchUnitCapacity(owner);
            long adjustedCapacity = (long)Math.Floor(marchCapacity * GetMarchCapacityModifier());
            return adjustedCapacity;
        }

        /// <summary>
        /// Base modifier plus 0.25 or 0.50 for a capacity item. The item counts only while staging,
        /// so after Start the capacity falls back to the base modifier.
        /// </summary>
        public float GetMarchCapacityModifier() {
            float appliedModifier = 0.0f;
            if (Stage == MarchStage.Staging && appliedItemSubtype != null) {
                if (appliedItemSubtype.Equals("march_25_percent_capacity")) {
                    appliedModifier = 0.25f;
                } else if (appliedItemSubtype.Equals("march_50_percent_capacity")) {
                    appliedModifier = 0.50f;
                } else {
                    LogUtils.LogWarning("Unknown boost item applied.");
                }
            }
            return marchCapacityModifier + appliedModifier;
        }

        /// <summary>
        /// Additive. A value of 0.1 on the default modifier gives 1.1.
        /// </summary>
        public void IncreaseCapacity(float percent) {
            marchCapacityModifier += percent;
        }

        /// <summary>
        /// Full-length return that fires MarchRecall and plays no sound. RecallByPlayer, by
        /// contrast, keeps the elapsed time and plays the sound.
        /// </summary>
        public void Recall() {
            Return(true, false);
        }

        /// <summary>
        /// Hero plus the march's own units. Unit groups are left out; GetTotalPower includes them.
        /// </summary>
        public long GetCurrentPower() {
            long power = 0;
            if (Hero != null) {
                power += Hero.GetCurrentPower();
            }
            power += units.GetCurrentPower();
            return power;
        }

        /// <summary>
        /// Straight-line distance in tile units; a start of (0,0) and a destination of (3,4) give
        /// 5.
        /// </summary>
        public float GetDistance() {
            float xDistance = DestinationX - StartX;
            float yDistance = DestinationY - StartY;
            float squaredDistance = (xDistance * xDistance) + (yDistance * yDistance);
            float distance = (float)Math.Sqrt(squaredDistance);
            return distance;
        }

        public float GetRoundedDistance(int decimalPlaces) {
            return (float)Math.Round(GetDistance(), decimalPlaces);
        }

        public City GetStagingCity() {
            if (Stage != MarchStage.Staging) {
                LogUtils.LogError("Staging city only available when march is staging");
                return null;
            }
            return stagingCity;
        }

        public string GetAppliedItem() {
            return appliedItemSubtype;
        }

        public void SetAppliedItem(string itemSubtype) {
            appliedItemSubtype = itemSubtype;
        }

        public RealmCity GetDestinationCity() {
            return MarchUtils.GetDestinationCity(DestinationX, DestinationY);
        }

        public TerritoryTile GetDestinationTerritory() {
            return MarchUtils.GetDestinationTerritory(DestinationX, DestinationY);
        }

        public Location GetDestinationLocation() {
            return MarchUtils.GetDestinationLocation(DestinationX, DestinationY);
        }

        /// <summary>
        /// Works in milliseconds from second timestamps, so movement stays smooth between whole
        /// seconds. Example: start 100 s, complete 160 s and now 130000 ms give 30000/60000 = 0.5.
        /// The result is clamped to the range 0 to 1.
        /// </summary>
        public float GetProgress() {
            long now = TimerManager.GetServerTimeMilliSeconds();
            long startTime = StageStartTime * 1000;
            long endTime = StageCompleteTime * 1000;
            float result = 0f;
            if (now > endTime) {
                result = 1f;
            } else {
                long past = now - startTime;
                long duration = endTime - startTime;
                result = (float)past / (float)duration;
            }
            if (result < 0f) {
                result = 0f;
            } else if (result > 1f) {
                result = 1f;
            }
            return result;
        }

        /// <summary>
        /// The server config value overrides the built-in fallback. The rally and delivery helpers
        /// below follow the same rule.
        /// </summary>
        private int GetScoutMarchSpeed() {
            ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
            return serverConfig != null ? serverConfig.GetInteger("march_speed_scout", MarchScoutSpeed) : MarchScoutSpeed;
        }

        private int GetRallyMarchSpeed() {
            ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
            return serverConfig != null ? serverConfig.GetInteger("march_speed_rally", MarchRallySpeed) : MarchRallySpeed;
        }

        private int GetDeliveryMarchSpeed() {
            ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
            return serverConfig != null ? serverConfig.GetInteger("march_speed_delivery", MarchDeliverySpeed) : MarchDeliverySpeed;
        }

        /// <summary>
        /// Scout, Delivery and Rally use a fixed base speed times (1 + the intent's stat modifier);
        /// for example, 40 with 0.5 gives 60. Those branches run before the empty check, so they
        /// return a speed even with no units. Any other intent returns 0 with no units and no hero,
        /// and otherwise moves at its slowest unit or hero speed.
        /// </summary>
        private float GetMarchSpeed() {
            if (Intent == MarchIntent.Scout) {
                int baseSpeed = GetScoutMarchSpeed();
                return baseSpeed + (baseSpeed * GetMarchStatValue("march_scout_speed_modifier"));
            } else if (Intent == MarchIntent.Delivery) {
                int baseSpeed = GetDeliveryMarchSpeed();
                return baseSpeed + (baseSpeed * GetMarchStatValue("march_delivery_speed_modifier"));
            } else if (Intent == MarchIntent.Rally) {
                int baseSpeed = GetRallyMarchSpeed();
                return baseSpeed + (baseSpeed * GetMarchStatValue("march_rally_speed_modifier"));
            } else if (units.Count == 0 && Hero == null) {
                return 0;
            }
            float lowestSpeed = float.MaxValue;
            for (int i = 0; i < units.Count; i++) {
                Unit unit = units[i];
                float unitSpeed = Unit.CalculateSpeed(owner, unit);
                if (unitSpeed < lowestSpeed) {
                    lowestSpeed = unitSpeed;
                }
            }

            if (Hero != null) {                
                float heroSpeed = ((HeroLevel)Hero.GetCurrentLevel()).Speed;
                if (heroSpeed < lowestSpeed) {
                    lowestSpeed = heroSpeed;
                }                
            }

            return lowestSpeed;
        }

        /// <summary>
        /// Returns 0 seconds when the march has no speed or stays on its own tile. Otherwise the
        /// general speed modifier is applied on top of any intent modifier, and the result is
        /// ceil(distance / (speed * 0.4) * 60). Example: distance 10, speed 5 and modifier 0 give
        /// 10 / 2 * 60 = 300.
        /// </summary>
        public long CalculateMarchDuration() {
            float marchSpeed = GetMarchSpeed();
            if (marchSpeed <= 0 || IsInstant()) {
                return 0;
            }

            float speedModifier = GetMarchStatValue("march_speed_modifier");
            marchSpeed = marchSpeed + (marchSpeed * speedModifier);

            float distance = GetDistance();
            long seconds = (long) Math.Ceiling((distance / (marchSpeed * 0.4f )) * 60);
            return seconds;
        }

        /// <summary>
        /// Starts from the owner's stat and adds the stat of the march's carrier when one is
        /// assigned. If the owner has no such stat the result is 0, even when the carrier has one.
        /// A carrier id with no matching carrier is logged, and the owner's value is used alone.
        /// </summary>
        public float GetMarchStatValue(string statSubtype) {
            Stat stat = owner.CalculateStat(statSubtype);
            if (stat == null) {
                return 0;
            }

            if (CarrierId.HasUniqueId()) {
                Carrier uniqueCarrier = owner.GetCarrier((CarrierId.GetUniqueId()));
                if (uniqueCarrier == null) {
                    LogUtils.LogError("Carrier id: " + CarrierId.GetUniqueId() + " but carrier is null.");
                    return stat.CalculateValue();
                }
                Stat carrierStat = uniqueCarrier.GetStat(statSubtype);
                if (carrierStat != null) {
                    stat.Add(carrierStat);
                }
            }
            return stat.CalculateValue();
        }

        public long CalculatePower() {
            return MarchUtils.GetMarchPower(this);
        }

        /// <summary>
        /// Raw sum of all currency quantities across subtypes, with no weighting by type.
        /// </summary>
        public long GetTotalCurrencyAmount() {
            long total = 0;
            for (int i = 0; i < currencies.Count; i++) {
                total += currencies[i].Quantity;
            }
            return total;
        }

        public long GetTotalUnitPower() {
            long total = 0;
            total += units.GetCurrentPower();
            total += unitGroups.GetCurrentPower();
            return total;
        }

        public long GetTotalPower() {
            long total = 0;
            total += GetTotalUnitPower();
            if (Hero != null) {
                total += Hero.GetCurrentPower();
            }
            return total;
        }

        /// <summary>
        /// Counts both the march's own units and every unit group.
        /// </summary>
        public long GetTotalUnitCount() {
            long total = 0;
            for (int i = 0; i < units.Count; i++) {
                total += units[i].Quantity;
            }
            for (int i = 0; i < unitGroups.Count; i++) {
                total += unitGroups[i].GetUnitCount();
            }
            return total;
        }

        public bool HasUnitGroupFor(long playerUid) {
            return GetUnitGroup(playerUid) != null;
        }

        /// <summary>
        /// Returns the first group whose Owner matches, or null when nothing matches or there is no
        /// group list.
        /// </summary>
        public UnitGroup GetUnitGroup(long ownerUid) {
            if (unitGroups == null) {
                return null;
            }
            for (int i = 0; i < unitGroups.Count; i++) {
                UnitGroup group = unitGroups[i];
                if (group.Owner == ownerUid) {
                    return group;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a carrier from the network subtype and level, using this march's CarrierId. It
        /// returns null when the subtype is missing or the level is 0.
        /// </summary>
        public Carrier GetNetworkCarrier() {
            if (_carrier_subtype == null || _carrier_level == 0) {
                return null;
            }
            CarrierMold mold = MoldManager.Get().GetMold<CarrierMold>(_carrier_subtype);
            Carrier carrier = (Carrier) mold;
            carrier.Id = CarrierId.GetUniqueId();
            carrier.Level = _carrier_level;
            return carrier;
        }

        /// <summary>
        /// Only stores the stage. Callers fire any event or play any sound themselves.
        /// </summary>
        public void SetStage(MarchStage stage) {
            this.stage = stage;
        }

        /// <summary>
        /// Short log form: id, intent, stage, plus the carrier id when one is assigned.
        /// </summary>
        public override string ToString() {
            StringBuilder sb = new StringBuilder("March [");
            sb.Append("Id=").Append(Id);
            sb.Append(",Intent=").Append(Intent);
            sb.Append(",Stage=").Append(Stage);
            if (CarrierId.HasUniqueId()) {
                sb.Append(",CarrierId=").Append(CarrierId.GetUniqueId());
            }
            sb.Append("]");
            return sb.ToString();
        }
    }
}
