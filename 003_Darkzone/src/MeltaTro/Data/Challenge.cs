/*
 * Builds challenge definitions from their molds. A Challenge copies the mold's scalar fields and
 * converts its bracket, position-bonus and purchase arrays into lists, and each ChallengeBracket
 * likewise holds a core-level range with its tiers. Callers pick the bracket for a headquarters
 * level with GetChallengeBracket and test the challenge window against the server time with
 * IsActive and IsFinished. The static point-source array and multiplier table hold fixed numbers
 * per point source, shared by all challenges.
 */
using System.Collections.Generic;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
	public class Challenge : GameData
	{
		/// <summary>
		/// Starts every list empty so the mold constructor's copies, and any other caller, find
		/// non-null lists.
		/// </summary>
		public Challenge(string type, string subtype)
			: base(type, subtype)
		{
			brackets = new List<ChallengeBracket>();
			positionBonuses = new List<ChallengePositionBonus>();
			purchases = new List<Purchase>();
		}

		/// <summary>
		/// The two-argument constructor runs first, so the lists exist before the copies below. A
		/// null mold throws NullReferenceException when mold.type is read, which the explicit
		/// operator avoids by returning null.
		/// </summary>
		public Challenge(ChallengeMold mold) : this(mold.type, mold.subtype)
		{
			UniqueId = mold.uid;
			Name = mold.name;
			RealmUid = mold.realm;
			StartTime = mold.start_ts;
			EndTime = mold.end_ts;
			Processed = mold.processed;
			RequireAlliance = mold.require_alliance;
			// A plain enum cast, so any number in the mold is accepted, even one with no named
			// ChallengePoint.
			PointSource = (ChallengePoint) mold.point_source;

			CopyArrayToList<ChallengeBracketMold, ChallengeBracket>(mold.brackets, brackets);
			CopyArrayToList<ChallengePositionBonusMold, ChallengePositionBonus>(mold.position_bonuses, positionBonuses);
			CopyArrayToList<PurchaseMold, Purchase>(mold.purchases, purchases);
		}

		public long UniqueId { get; set; }

		public string Name { get; set; }
		public long RealmUid { get; set; }
		public long StartTime { get; set; }
		public long EndTime { get; set; }
		public bool Processed { get; set; }
		public bool RequireAlliance { get; set; }
		public ChallengePoint PointSource { get; set; }

		public List<ChallengeBracket> brackets;
		public List<ChallengePositionBonus> positionBonuses;
		public List<Purchase> purchases;

		/// <summary>
		/// Lists the same eleven sources that key MegaPointMultiplier; indexing that dictionary
		/// with any other source throws KeyNotFoundException.
		/// </summary>
		public static readonly ChallengePoint[] MegaPointSources = new[]
		{
			ChallengePoint.GainCurrencies,
			ChallengePoint.GainPower,
			ChallengePoint.SpinCurrency,
			ChallengePoint.HeroXp,
			ChallengePoint.KillLocationUnits,
			ChallengePoint.DamageCities,
			ChallengePoint.DestroyCities,
			ChallengePoint.KillPlayerUnits,
			ChallengePoint.CollectMissions,
			ChallengePoint.HuntLocation,
			ChallengePoint.ExecuteHero
		};

		public static readonly Dictionary<ChallengePoint, int> MegaPointMultiplier = new Dictionary<ChallengePoint, int>
		{
			{ ChallengePoint.GainCurrencies, 4 },
			{ ChallengePoint.GainPower, 40 },
			{ ChallengePoint.SpinCurrency, 120 },
			{ ChallengePoint.HeroXp, 30 },
			{ ChallengePoint.KillLocationUnits, 5 },
			{ ChallengePoint.DamageCities, 400 },
			{ ChallengePoint.DestroyCities, 300000 },
			{ ChallengePoint.KillPlayerUnits, 6 },
			{ ChallengePoint.CollectMissions, 200 },
			{ ChallengePoint.HuntLocation, 3000 },
			{ ChallengePoint.ExecuteHero, 80000 }
		};

		public static explicit operator Challenge(ChallengeMold mold)
		{
			if (mold == null)
			{
				return null;
			}
			return new Challenge(mold);
		}

		/// <summary>
		/// Scans every bracket without stopping, with both bounds inclusive, so where ranges
		/// overlap the last match wins. With brackets 1–5 and 5–10, level 5 gets the second. The
		/// result is null when no bracket covers the level.
		/// </summary>
		public ChallengeBracket GetChallengeBracket(int headquartersLevel)
		{
			ChallengeBracket challengeBracket = null;

			for (int i = 0; i < brackets.Count; i++)
			{
				if (headquartersLevel >= brackets[i].MinCoreLevel &&
				    headquartersLevel <= brackets[i].MaxCoreLevel)
				{
					challengeBracket = brackets[i];
				}
			}

			return challengeBracket;
		}

		public bool IsActive()
		{
			long currentServerTime = TimerManager.GetServerTimeSeconds();

			// The window is half-open: at exactly EndTime this is false and IsFinished is true,
			// and before StartTime both are false.
			return currentServerTime >= StartTime && currentServerTime < EndTime;
		}

		public bool IsFinished()
		{
			long currentServerTime = TimerManager.GetServerTimeSeconds();

			return currentServerTime >= EndTime;
		}
	}

	public class ChallengeBracket : GameData
	{
		public List<ChallengeTier> tiers;

		public ChallengeBracket(string type, string subtype)
			: base(type, subtype)
		{
			tiers = new List<ChallengeTier>();
		}

		public ChallengeBracket(ChallengeBracketMold mold) : this(mold.type, mold.subtype)
		{
			MinCoreLevel = mold.min_core_level;
			MaxCoreLevel = mold.max_core_level;
			CopyArrayToList<ChallengeTierMold, ChallengeTier>(mold.tiers, tiers);
		}

		public int MinCoreLevel { get; set; }
		public int MaxCoreLevel { get; set; }

		public static explicit operator ChallengeBracket(ChallengeBracketMold mold)
		{
			if (mold == null)
			{
				return null;
			}
			return new ChallengeBracket(mold);
		}
	}
}
