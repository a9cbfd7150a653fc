/*
 * Models one army march on the world map, from staging in a city through marching, interacting and
 * returning, and keeps its units, currencies, unit groups and hero together with timing and power
 * figures. A march is built either from a server MarchMold (the constructor or the explicit cast)
 * or locally through Create, and later server copies are merged in with Update. The stage methods
 * (Start, Interact, RecallByPlayer, Return, Complete) move the stage forward, restamp the start
 * and complete times from CalculateMarchDuration, and report each change through FireEvent as a
 * player march event. Durations and stat values come from GetMarchSpeed and GetMarchStatValue,
 * which combine the owner's stats, any carrier's stats and server config.
 */
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data.Prerequisite;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Utils;
using System;
using System.Text;

namespace MeltaTro.Data
{
	public class March : GameData, IPowerContributor
	{
		/// <summary>
		/// Default speeds for scout, delivery and rally marches; each is passed as the default to
		/// the server config lookup and is used directly when there is no server config.
		/// </summary>
		public static readonly int MarchScoutSpeed = 40;
		public static readonly int MarchDeliverySpeed = 4;
		public static readonly int MarchRallySpeed = 3;
		public static readonly string MobileOutpostVehicleItem = "mobile_outpost_vehicle";

		/// <summary>
		/// The march's cargo; Complete credits these currencies to the owner, and a delivery's
		/// Start charges them plus tax.
		/// </summary>
		public List<Currency> currencies;
		public List<Unit> units;
		public List<GridNode> intersects;
		public List<UnitGroup> unitGroups;

		public long Id { get; set; }
		public UniqueIdObject CarrierId { get; set; }
		public MarchIntent Intent { get; set; }
		public MarchStage Stage { get { return stage; } }
		public int StartX { get; set; }
		public int StartY { get; set; }
		public int DestinationX { get; set; }
		public int DestinationY { get; set; }
		public int ChainAttack { get; set; }
		public string DestinationName { get; set; }
		public string DestinationSubtype { get; set; }
		public long StageStartTime { get; set; }
		public long StageCompleteTime { get { return stageCompleteTime; } }
		public bool FreeRecall { get; set; }
		public long AllianceUid { get; set; }
		public double GatherModifier { get; set; }
		public Hero Hero { get; set; }

		/// <summary>
		/// The stage, the complete time and the staging city are set only through SetStage,
		/// SetStageCompleteTime and Create, so the backwards-stage check in SetStage sees every
		/// stage change made by the methods here.
		/// </summary>
		private long stageCompleteTime;
		private City stagingCity;
		private string appliedItemSubtype;

		/// <summary>
		/// Carrier and alliance details filled in only from the network mold; GetNetworkCarrier
		/// rebuilds a Carrier from the subtype and level.
		/// </summary>
		public string NetworkCarrierSubtype { get { return _carrier_subtype; } }
		public int NetworkCarrierLevel { get { return _carrier_level; } }
		public string NetworkAllianceName { get { return _alliance_name; } }
		public string NetworkAllianceTag { get { return _alliance_tag; } }

		public Location _location;

		private Player owner;
		private MarchStage stage;
		private bool completed;

		//network info
		private string _carrier_subtype;
		private int _carrier_level;
		private string _alliance_name;
		private string _alliance_tag;

		/// <summary>
		/// Base capacity multiplier; it starts at 1.0 and IncreaseCapacity adds to it, for example
		/// 0.1 makes it 1.1.
		/// </summary>
		private double marchCapacityModifier = 1.0;

		public March(string type, string subtype) : base(type, subtype)
		{
			currencies = new List<Currency>();
			units = new List<Unit>();
			intersects = new List<GridNode>();
			unitGroups = new List<UnitGroup>();
			CarrierId = new UniqueIdObject();
		}

		public March(MarchMold mold) : this(mold.type, mold.subtype)
		{
			Id = mold.id;

			if (mold.hasCarrierId)
			{
				this.CarrierId.SetUniqueId(mold.carrier_id);
			}

			Intent = (MarchIntent)mold.intent;
			// Goes through SetStage, so a mold stage that sorts below the current stage, which is
			// the enum's default at this point, is logged as going backwards.
			SetStage((MarchStage)mold.stage);
			StartX = mold.start_x;
			StartY = mold.start_y;
			DestinationX = mold.destination_x;
			DestinationY = mold.destination_y;
			DestinationName = mold.destination_name;
			DestinationSubtype = mold.destination_subtype;
			StageStartTime = mold.stage_start_ts;
			SetStageCompleteTime(mold.stage_complete_ts);
			FreeRecall = mold.free_recall;
			ChainAttack = mold.chain_attack;
			Hero = (Hero)mold.hero;

			GameData.CopyArrayToList(mold.currencies, currencies);
			GameData.CopyArrayToList(mold.units, units);
			GameData.CopyArrayToList(mold.intersects, intersects);
			GameData.CopyArrayToList(mold.unit_groups, unitGroups);

			AllianceUid = mold.alliance;
			GatherModifier = mold.gather_modifier;

			_carrier_subtype = mold._carrier_subtype;
			_carrier_level = mold._carrier_level;
			_location = (Location)mold._location;
			_alliance_name = mold._alliance_name;
			_alliance_tag = mold._alliance_tag;
		}

		/// <summary>
		/// A null mold gives a null march instead of a constructor call on null.
		/// </summary>
		public static explicit operator March(MarchMold mold)
		{
			if (mold == null)
			{
				return null;
			}

			return new March(mold);
		}

		/// <summary>
		/// Builds a staging march without a staging city, so GetStagingCity returns null for it;
		/// the intersecting grids are computed last because they are derived from the coordinates
		/// set above.
		/// </summary>
		public static March Create(Player owner, int startX, int startY, int x, int y, MarchIntent intent)
		{
			March march = new March("march", "march");
			march.StartX = startX;
			march.StartY = startY;
			march.DestinationX = x;
			march.DestinationY = y;
			march.Intent = intent;
			march.stage = MarchStage.Staging;
			march.owner = owner;
			march.intersects = WorldMapUtils.GetIntersectingGrids(march);

			return march;
		}

		/// <summary>
		/// Starts from the city's coordinates and keeps the city, because Start removes the march's
		/// units from that staging city.
		/// </summary>
		public static March Create(City city, Player owner, int x, int y, MarchIntent intent)
		{
			March march = new March("march", "march");
			march.StartX = city.X;
			march.StartY = city.Y;
			march.DestinationX = x;
			march.DestinationY = y;
			march.Intent = intent;
			march.stage = MarchStage.Staging;
			march.stagingCity = city;
			march.owner = owner;
			march.intersects = WorldMapUtils.GetIntersectingGrids(march);

			return march;
		}

		public double GetCombatStatModifier()
		{
			// GetMarchStatValue reads the owner's stats, so without an owner this returns 0
			// instead.
			if (owner == null)
			{
				return 0;
			}

			return GetMarchStatValue("march_combat_modifier");
		}

		public double GetUnitStatModifier(string attributeType)
		{
			if (Hero == null)
			{
				return 0;
			}

			// The stat name is built from the attribute, so "attack" reads
			// "hero_march_unit_attack_modifier".
			return GetMarchStatValue("hero_march_unit_" + attributeType + "_modifier");
		}

		public void SetStageStartTime(long startTime)
		{
			StageStartTime = startTime;
		}

		public void SetStageCompleteTime(long completeTime)
		{
			stageCompleteTime = completeTime;
		}

		public void Update(March march)
		{
			// Before the server copy overwrites local state: when this march was marching and is
			// due within one second, and the update has not already moved it to Interacting, the
			// interact event is fired here so the arrival is not missed.
			if (stage == MarchStage.Marching
				&& TimerManager.GetServerTimeSeconds() + 1 >= stageCompleteTime
				&& march.stage != MarchStage.Interacting)
			{
				FireEvent(MarchEventArgs.MarchEventType.MarchInteract, false);
			}

			// Only route and timing fields and the grids are copied; units, currencies and the
			// hero of the incoming march are not taken over.
			Intent = march.Intent;
			SetStage(march.Stage);
			StageStartTime = march.StageStartTime;
			SetStageCompleteTime(march.StageCompleteTime);
			StartX = march.StartX;
			StartY = march.StartY;
			DestinationX = march.DestinationX;
			DestinationY = march.DestinationY;
			intersects = march.intersects;
			// Resume fires MarchResume so listeners redraw the march with the new timing.
			Resume();
		}

		public void SetInteracting(long stageStartTime, long stageCompleteTime)
		{
			SetStage(MarchStage.Interacting);
			StageStartTime = stageStartTime;
			SetStageCompleteTime(stageCompleteTime);

			FireEvent(MarchEventArgs.MarchEventType.MarchInteract, false);
		}

		public void InteractFailed()
		{
			// Starts the trip back as a recall with the return sound.
			Return(true, true);
		}

		public bool HasCarrier()
		{
			return CarrierId.HasUniqueId();
		}

		public bool IsOwnedByCurrentPlayer()
		{
			return owner != null && owner.IsCurrentPlayer();
		}

		public Player GetOwner()
		{
			return owner;
		}

		public void SetOwner(Player player)
		{
			this.owner = player;
		}

		public bool IsStageComplete()
		{
			// Server time is in whole seconds, so a stage ending at time 500 counts as complete
			// from 500 on.
			return StageCompleteTime <= TimerManager.GetServerTimeSeconds();
		}

		public bool IsInstant()
		{
			return StartX == DestinationX && StartY == DestinationY;
		}

		public void Start()
		{
			// The stage is set to Marching before the duration is calculated, so a hunt uses the
			// outgoing speed modifier.
			SetStage(MarchStage.Marching);
			StageStartTime = TimerManager.GetServerTimeSeconds();

			// A deployed hero leaves its structure; only the current player's march fires the
			// Deployed hero event.
			if (Hero != null && Hero.Structure != null)
			{
				Hero.Structure.RemoveHero(Hero);

				if (IsOwnedByCurrentPlayer())
				{
					PlayerEvents.FireHeroEvent(new HeroEventArgs(Hero, HeroEventArgs.HeroEventType.Deployed));
				}
			}

			SetStageCompleteTime(StageStartTime + CalculateMarchDuration());

			// Needs the staging city from the city overload of Create whenever the march carries
			// units.
			for (int i = 0; i < units.Count; ++i)
			{
				stagingCity.RemoveUnits(units[i]);
			}

			// A hostile march sent by the current player cancels the shield on that player's home
			// city, if one is up.
			if (MarchUtils.IsHostileIntent(Intent) && IsOwnedByCurrentPlayer())
			{
				Player p = Player.GetCurrentPlayer();
				if (p != null && p.Controller != null)
				{
					City city = p.GetHome();

					if (city.HasShield())
					{
						p.Controller.CancelShield(city);
					}
				}
			}

			if (Intent == MarchIntent.Delivery)
			{
				DeductDeliveryCosts();
			}

			FireEvent(MarchEventArgs.MarchEventType.MarchStart, false);
		}

		public void Resume()
		{
			FireEvent(MarchEventArgs.MarchEventType.MarchResume, false);
		}

		public long GetStageTimeRemaining()
		{
			// Clamped so an overdue stage reports 0 and not a negative time.
			return Math.Max(StageCompleteTime - TimerManager.GetServerTimeSeconds(), 0);
		}

		public void Interact()
		{
			// A returning or already interacting march is left unchanged, so the interact event is
			// not fired twice.
			if (Stage == MarchStage.Returning)
			{
				return;
			}

			if (Stage == MarchStage.Interacting)
			{
				return;
			}

			SetStage(MarchStage.Interacting);

			FireEvent(MarchEventArgs.MarchEventType.MarchInteract, false);
		}

		public void RecallByPlayer(bool adjustTime)
		{
			// The stage is set to Returning before CalculateMarchDuration is called, so a hunt
			// uses the incoming speed modifier.
			SetStage(MarchStage.Returning);

			long currentTime = TimerManager.GetServerTimeSeconds();

			// An early recall mirrors the time already spent: with a duration of 100 and progress
			// 0.3, timeElapsed is 30, the start is backdated to now minus 70 and completion is now
			// plus 30, so the return begins 70 percent done and lasts 30 seconds.
			if (adjustTime && StageCompleteTime > currentTime)
			{
				float progress = GetProgress();

				long totalDuration = CalculateMarchDuration();
				long timeElapsed = (long)Math.Floor(totalDuration * progress);

				StageStartTime = TimerManager.GetServerTimeSeconds() - (totalDuration - timeElapsed);
				SetStageCompleteTime(TimerManager.GetServerTimeSeconds() + timeElapsed);
			}
			else
			{
				// A march whose stage has already ended, or any call with adjustTime false, gets a
				// full-length return trip.
				StageStartTime = TimerManager.GetServerTimeSeconds();
				SetStageCompleteTime(TimerManager.GetServerTimeSeconds() + CalculateMarchDuration());
			}

			FireEvent(MarchEventArgs.MarchEventType.MarchRecall, false);
		}

		public void Return()
		{
			Return(false);
		}

		public bool CanRecall(bool isDisplay)
		{
			// Free recall is allowed only until the marching stage ends.
			if (stage == MarchStage.Marching && FreeRecall)
			{
				return !IsStageComplete();
			}
			else if (Stage == MarchStage.Marching)
			{
				// For display the recall option is shown; an actual recall needs a "march_recall"
				// item in the owner's inventory.
				if (isDisplay)
				{
					return true;
				}

				return owner.Inventory.HasItem("march_recall");
			}
			else
			{
				// Of interacting marches, only unfinished Gather, Contest and Secure marches can
				// be recalled.
				if (Stage == MarchStage.Interacting && !IsStageComplete() &&
					(Intent == MarchIntent.Gather || Intent == MarchIntent.Contest || Intent == MarchIntent.Secure))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		public void Destroy()
		{
			// Destroy and Complete share the completed flag, so whichever runs first wins and a
			// second call only logs an error.
			if (completed)
			{
				LogUtils.LogError("March " + Id + " with intent: " + Intent + " was already completed!");
				return;
			}

			completed = true;

			owner.RemoveMarch(this);

			FireEvent(MarchEventArgs.MarchEventType.MarchComplete, false);
		}

		/// <summary>
		/// Finishes the march: currencies go to the owner and, for the current player, units and
		/// hero return to the origin city; then the march is removed and MarchComplete fires,
		/// silently when playSound is false.
		/// </summary>
		public void Complete(bool playSound = true)
		{
			if (completed)
			{
				LogUtils.LogError("March " + Id + " with intent: " + Intent + " was already completed!");
				return;
			}

			completed = true;
			if (HasCurrency())
			{
				for (int i = 0; i < currencies.Count; ++i)
				{
					owner.CurrencySet.Add(currencies[i]);
				}
			}

			if (IsOwnedByCurrentPlayer())
			{
				// The origin city is looked up by the start coordinates, with the home city as
				// fallback, for example when the starting city no longer exists.
				City originCity = owner.GetCity(StartX, StartY);
				if (originCity == null)
				{
					originCity = owner.GetHome();
					LogUtils.LogWarning("City not found returning, uid: " + owner.UniqueId + " start: (" + StartX + ", " + StartY + ") city: (" + (originCity != null ? originCity.X.ToString() : "none") + ", " + (originCity != null ? originCity.Y.ToString() : "none") + ") intent: " + Intent);
				}

				if (HasUnits())
				{
					if (originCity == null)
					{
						LogUtils.LogError("Player had no home city, units not returned!");
					}
					else
					{
						for (int i = 0; i < units.Count; ++i)
						{
							originCity.AddUnits(units[i]);
						}
					}

					// Units returning from a joined rally are also removed from the owner's
					// rallied units at the rally's destination.
					if (Intent == MarchIntent.JoinRally)
					{
						owner.RemoveRalliedUnits(DestinationX, DestinationY);
					}
				}

				if (HasHero())
				{
					if (originCity == null)
					{
						LogUtils.LogError("Player had no home city, hero not returned!");
					}
					else
					{
						// The hero goes back to the primary hero structure or, when there is none,
						// to the city's first structure; with no structures it stays unplaced.
						Structure heroStructure = originCity.GetPrimaryHeroStructure();
						if (heroStructure == null)
						{
							LogUtils.LogError("City does not have a hero structure!");

							List<Structure> structures = originCity.GetStructures();
							if (structures != null && structures.Count > 0)
							{
								heroStructure = structures[0];
							}
							else
							{
								LogUtils.Log("Player had no structures, hero not returned!");
							}
						}

						if (heroStructure != null)
						{
							heroStructure.AddHero(Hero);

							PlayerEvents.FireHeroEvent(new HeroEventArgs(Hero, HeroEventArgs.HeroEventType.Stationed));
						}
					}
				}
			}

			owner.RemoveMarch(this);

			FireEvent(MarchEventArgs.MarchEventType.MarchComplete, !playSound);
		}

		public bool HasHero()
		{
			return Hero != null;
		}

		public bool HasUnits()
		{
			return units != null && units.Count > 0;
		}

		public bool HasUnitGroups()
		{
			return unitGroups != null && unitGroups.Count > 0;
		}

		public bool HasCurrency()
		{
			return currencies != null && currencies.Count > 0;
		}

		public void AddUnits(List<Unit> units)
		{
			this.units.AddRange(units);
		}

		public void AddUnitGroups(List<UnitGroup> unitGroups)
		{
			this.unitGroups.AddRange(unitGroups);
		}

		/// <summary>
		/// Sets an absolute quantity, not a delta: 0 removes the unit, and a missing unit is
		/// created under the current player's id, not the march owner's.
		/// </summary>
		public void AdjustUnit(string unitSubtype, long quantity)
		{
			Unit unit = units.Get(unitSubtype);
			if (unit == null)
			{
				if (quantity == 0)
				{
					return;
				}

				units.Add(Unit.Create(unitSubtype, Player.GetCurrentPlayer().UniqueId, quantity));
				return;
			}

			if (quantity == 0)
			{
				units.Remove(unit);
				return;
			}

			unit.Quantity = quantity;
		}

		/// <summary>
		/// Same rules as AdjustUnit: 0 removes the entry, a missing subtype with a nonzero amount
		/// is added, otherwise the amount is overwritten.
		/// </summary>
		public void AdjustCurrency(string currencySubtype, long quantity)
		{
			Currency currency = currencies.Get(currencySubtype);
			if (currency == null)
			{
				if (quantity == 0)
				{
					return;
				}

				currency = Currency.Create(currencySubtype, quantity);
				currencies.Add(currency);
				return;
			}

			if (quantity == 0)
			{
				currencies.Remove(currency);
				return;
			}

			currency.Set(quantity);
		}

		public bool IsCapacityBoostedByItem()
		{
			// Item boosts count only while staging, which matches GetMarchCapacityModifier.
			if (Stage != MarchStage.Staging)
			{
				LogUtils.LogWarning("Don't use this outside staging, stage: " + Stage);
				return false;
			}

			if (appliedItemSubtype == null)
			{
				return false;
			}

			if (appliedItemSubtype.Equals("march_25_percent_capacity"))
			{
				return true;
			}

			if (appliedItemSubtype.Equals("march_50_percent_capacity"))
			{
				return true;
			}

			return false;
		}

		public long GetMarchCapacity()
		{
			long baseCapacity = MarchUtils.GetMarchUnitCapacity(owner);
			// With a base capacity of 1000, a modifier of 1.0 and the 50 percent item, this gives
			// floor(1000 * 1.5) = 1500.
			long totalCapacity = (long)Math.Floor(baseCapacity * GetMarchCapacityModifier());
			return totalCapacity;
		}

		public double GetMarchCapacityModifier()
		{
			double capacityModifier = 0;

			// Only the two known boost items add to the modifier; any other applied item adds
			// nothing and logs a warning.
			if (Stage == MarchStage.Staging && appliedItemSubtype != null)
			{
				if (appliedItemSubtype.Equals("march_25_percent_capacity"))
				{
					capacityModifier = 0.25;
				}
				else if (appliedItemSubtype.Equals("march_50_percent_capacity"))
				{
					capacityModifier = 0.50;
				}
				else
				{
					LogUtils.LogWarning("Unknown boost item applied.");
				}
			}

			return marchCapacityModifier + capacityModifier;
		}

		public void IncreaseCapacity(float percent)
		{
			marchCapacityModifier += percent;
		}

		public void Recall()
		{
			// Starts the trip back as a recall with no return sound.
			Return(true, false);
		}

		public long GetCurrentPower()
		{
			long power = 0;
			if (Hero != null)
			{
				power += Hero.GetCurrentPower();
			}

			// Only the owner's own unit group is counted here, while GetTotalUnitPower adds every
			// unit group.
			power += units.GetCurrentPower();

			if (owner != null)
			{
				UnitGroup unitGroup = GetUnitGroup(owner.UniqueId);
				if (unitGroup != null)
				{
					power += unitGroup.GetCurrentPower();
				}
			}

			return power;
		}

		public float GetDistance()
		{
			// Straight-line distance in map cells: from (0,0) to (3,4) this gives 5.
			float deltaX = DestinationX - StartX;
			float deltaY = DestinationY - StartY;

			float squared = deltaX * deltaX + deltaY * deltaY;
			float distance = (float)System.Math.Sqrt(squared);
			return distance;
		}

		public float GetRoundedDistance(int decimalPlaces)
		{
			return (float)System.Math.Round(GetDistance(), decimalPlaces);
		}

		public City GetStagingCity()
		{
			if (Stage != MarchStage.Staging)
			{
				LogUtils.LogError("Staging city only available when march is staging");
				return null;
			}

			return stagingCity;
		}

		public string GetAppliedItem()
		{
			return appliedItemSubtype;
		}

		public void SetAppliedItem(string itemSubtype)
		{
			appliedItemSubtype = itemSubtype;
		}

		public float GetProgress()
		{
			// Progress is measured in milliseconds so it moves smoothly between whole-second
			// server stamps; with a start at 100 s, completion at 200 s and now at 150000 ms it
			// returns 0.5, and results are clamped to the range 0 to 1.
			long nowInMilliseconds = TimerManager.GetServerTimeMilliSeconds();
			long startInMilliseconds = StageStartTime * 1000;
			long completeInMilliseconds = StageCompleteTime * 1000;

			float progress = 0;
			if (nowInMilliseconds > completeInMilliseconds)
			{
				progress = 1;
			}
			else
			{
				long timeElapsed = nowInMilliseconds - startInMilliseconds;
				long totalDuration = completeInMilliseconds - startInMilliseconds;
				progress = (float)timeElapsed / totalDuration;
			}

			if (progress < 0)
			{
				progress = 0;
			}
			else if (progress > 1)
			{
				progress = 1;
			}

			return progress;
		}

		public long CalculateMarchDuration()
		{
			double speed = GetMarchSpeed();
			// Returns 0 when nothing moves the march or start and destination are the same.
			if (speed <= 0 || IsInstant())
			{
				return 0;
			}

			// The general speed modifier is applied on top of the intent-specific speed, and hunts
			// then add their incoming or outgoing modifier, picked by the current stage.
			double serverSpeedModifier = GetMarchStatValue("march_speed_modifier");
			speed = speed + (speed * serverSpeedModifier);

			if (Intent == MarchIntent.Hunt)
			{
				if (stage == MarchStage.Returning || stage == MarchStage.Interacting)
				{
					speed = speed + (speed * GetMarchStatValue("hunt_incoming_speed_modifier"));
				}
				else
				{
					speed = speed + (speed * GetMarchStatValue("hunt_outgoing_speed_modifier"));
				}
			}

			float distance = GetDistance();
			// Duration in seconds is distance divided by 0.4 of the speed, times 60, rounded up:
			// distance 10 at speed 5 gives 10 / 2 * 60 = 300.
			return (long)Math.Ceiling((distance / (speed * 0.4)) * 60);
		}

		public double GetMarchStatValue(string statSubtype)
		{
			// The owner's stat is the base; when the march has a carrier, that carrier's stat of
			// the same subtype is added before the final value is calculated.
			Stat playerStat = owner.CalculateStat(statSubtype);

			if (playerStat == null)
			{
				return 0;
			}

			if (CarrierId.HasUniqueId())
			{
				Carrier carrier = owner.GetCarrier(CarrierId.GetUniqueId());

				// A carrier id with no matching carrier logs an error and falls back to the
				// owner's stat alone.
				if (carrier == null)
				{
					LogUtils.LogError("Carrier id: " + CarrierId.GetUniqueId() + " but carrier is null.");
					return playerStat.CalculateValue();
				}

				Stat carrierStat = carrier.GetStat(statSubtype);

				if (carrierStat != null)
				{
					playerStat.Add(carrierStat);
				}
			}

			return playerStat.CalculateValue();
		}

		public long CalculatePower()
		{
			return MarchUtils.GetMarchPower(this);
		}

		public long GetTotalCurrencyAmount()
		{
			long total = 0;
			for (int i = 0; i < currencies.Count; ++i)
			{
				total += currencies[i].Quantity;
			}

			return total;
		}

		public long GetTotalUnitPower()
		{
			long total = 0;

			total += units.GetCurrentPower();
			total += unitGroups.GetCurrentPower();

			return total;
		}

		public long GetTotalPower()
		{
			long total = 0;

			total += GetTotalUnitPower();

			if (Hero != null)
			{
				total += Hero.GetCurrentPower();
			}

			return total;
		}

		public long GetTotalUnitCount()
		{
			long total = 0;

			for (int i = 0; i < units.Count; ++i)
			{
				total += units[i].Quantity;
			}

			for (int i = 0; i < unitGroups.Count; ++i)
			{
				total += unitGroups[i].GetUnitCount();
			}

			return total;
		}

		public bool HasUnitGroupFor(long playerUid)
		{
			UnitGroup group = GetUnitGroup(playerUid);
			return group != null;
		}

		public UnitGroup GetUnitGroup(long ownerUid)
		{
			if (unitGroups == null)
			{
				return null;
			}

			for (int i = 0; i < unitGroups.Count; ++i)
			{
				UnitGroup group = unitGroups[i];
				// Returns the first group owned by that player, or null when none matches.
				if (group.Owner == ownerUid)
				{
					return group;
				}
			}

			return null;
		}

		public Carrier GetNetworkCarrier()
		{
			// Without a subtype or with level 0 there is no carrier information to rebuild.
			if (_carrier_subtype == null || _carrier_level == 0)
			{
				return null;
			}

			CarrierMold mold = MoldManager.Get().GetMold<CarrierMold>(_carrier_subtype);
			Carrier carrier = (Carrier)mold;
			carrier.Id = CarrierId.GetUniqueId();
			carrier.Level = _carrier_level;

			return carrier;
		}

		public void SetStage(MarchStage stage)
		{
			// MarchStage values are ordered, so a lower value means a step back; it is logged but
			// still applied.
			if (stage < this.stage)
			{
				LogUtils.LogError("Stage going backwards: " + this.stage + " is now: " + stage + " march owner: " + owner.UniqueId + " march id: " + Id);
			}

			this.stage = stage;
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder("March [");
			builder.Append("Id=").Append(Id);
			builder.Append(",Intent=").Append(Intent);
			builder.Append(",Stage=").Append(Stage);
			// The carrier id appears only when one is set.
			if (CarrierId.HasUniqueId())
			{
				builder.Append(",CarrierId=").Append(CarrierId.GetUniqueId());
			}
			builder.Append("]");

			return builder.ToString();
		}

		private void FireEvent(MarchEventArgs.MarchEventType eventType, bool silent)
		{
			// The silent flag is passed through to listeners, which use it to skip sounds.
			MarchEventArgs marchEventArgs = new MarchEventArgs(owner, this, eventType, silent);
			PlayerEvents.FireMarchEvent(marchEventArgs);
		}

		private void DeductDeliveryCosts()
		{
			double deliveryTaxModifier = owner.GetStatValue("march_currency_tax_modifier");

			for (int i = 0; i < currencies.Count; ++i)
			{
				Currency currency = currencies[i];
				// Tax is rounded up per currency: 1000 with a modifier of 0.1 costs 100 in tax, so
				// 1100 is subtracted.
				long taxOwed = (long)(Math.Ceiling(currency.Quantity * deliveryTaxModifier));
				long totalAmountToTake = currency.Quantity + taxOwed;

				if (!owner.CurrencySet.CanSubtract(currency.Subtype, totalAmountToTake))
				{
					LogUtils.LogError("Unable to take enough delivery costs: " + currency.Subtype
							+ "Total: " + totalAmountToTake + " Tax: " + taxOwed);
				}

				owner.CurrencySet.Subtract(currency.Subtype, totalAmountToTake);
			}
		}

		private bool IgnoreReturnStage(MarchIntent intent)
		{
			// Intents for which a return stage is ignored: Assist, Transfer and Build.
			return intent == MarchIntent.Assist || intent == MarchIntent.Transfer || intent == MarchIntent.Build;
		}

		private void Return(bool recall, bool playReturnSound = true)
		{
			// Restarts the timer from now with a full return duration; recall picks the
			// MarchRecall event over MarchReturning.
			SetStage(MarchStage.Returning);
			StageStartTime = TimerManager.GetServerTimeSeconds();
			SetStageCompleteTime(TimerManager.GetServerTimeSeconds() + CalculateMarchDuration());

			FireEvent(recall ? MarchEventArgs.MarchEventType.MarchRecall : MarchEventArgs.MarchEventType.MarchReturning, !playReturnSound);
		}

		private int GetScoutMarchSpeed()
		{
			ServerConfig config = GameSession.GetCurrentServerConfig();

			if (config == null)
			{
				return MarchScoutSpeed;
			}
			else
			{
				// The server config value overrides the default scout speed.
				return config.GetInteger("march_speed_scout", MarchScoutSpeed);
			}
		}

		private int GetRallyMarchSpeed()
		{
			ServerConfig config = GameSession.GetCurrentServerConfig();

			if (config == null)
			{
				return MarchRallySpeed;
			}
			else
			{
				return config.GetInteger("march_speed_rally", MarchRallySpeed);
			}
		}

		private int GetDeliveryMarchSpeed()
		{
			ServerConfig config = GameSession.GetCurrentServerConfig();

			if (config == null)
			{
				return MarchDeliverySpeed;
			}
			else
			{
				return config.GetInteger("march_speed_delivery", MarchDeliverySpeed);
			}
		}

		private double GetMarchSpeed()
		{
			// Scout, delivery and rally marches move at a fixed configured speed scaled by their
			// own modifier: a scout speed of 40 with a modifier of 0.5 gives 60.
			if (Intent == MarchIntent.AttackScout)
			{
				int scoutMarchSpeed = GetScoutMarchSpeed();
				return scoutMarchSpeed + scoutMarchSpeed * GetMarchStatValue("march_scout_speed_modifier");
			}
			else if (Intent == MarchIntent.Delivery)
			{
				int delivery = GetDeliveryMarchSpeed();
				return delivery + delivery * GetMarchStatValue("march_delivery_speed_modifier");
			}
			else if (Intent == MarchIntent.Rally)
			{
				int rally = GetRallyMarchSpeed();
				return rally + rally * GetMarchStatValue("march_rally_speed_modifier");
			}

			// Other marches move at the speed of their slowest unit or hero, and a march with
			// neither has speed 0, which CalculateMarchDuration turns into a duration of 0.
			if (units.Count == 0 && Hero == null)
			{
				return 0;
			}

			double minSpeed = float.MaxValue;

			for (int i = 0; i < units.Count; ++i)
			{
				Unit unit = units[i];
				double speed = unit.CalculateAttribute(this, "speed", false);
				if (speed < minSpeed)
				{
					minSpeed = speed;
				}
			}

			if (Hero != null)
			{
				double speed = Hero.CalculateAttribute(this, "speed");
				if (speed < minSpeed)
				{
					minSpeed = speed;
				}
			}

			return minSpeed;
		}
	}
}
