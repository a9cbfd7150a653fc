using BelsaNex.ClientUnity.Data;
using System.Collections.Generic;

namespace MeltaTro.Data
{
	/// <summary>
	/// Defines one drone mission: its category, its length in seconds, and seven tiers of random
	/// rewards, each copied from the mold into its own list. Below it are two plain holders for
	/// granted rewards. One holds a quantity and subtype, the other a premium currency amount with
	/// a reward list.
	/// </summary>
	public class DroneMission : GameData
	{
		public DroneMissionCategory Category { get; set; }
		public List<RandomReward> tier1Rewards;
		public List<RandomReward> tier2Rewards;
		public List<RandomReward> tier3Rewards;
		public List<RandomReward> tier4Rewards;
		public List<RandomReward> tier5Rewards;
		public List<RandomReward> tier6Rewards;
		public List<RandomReward> tier7Rewards;

		public int Seconds { get; set; }

		/// <summary>
		/// Every tier list starts empty and non-null, so the mold constructor can copy into them
		/// and missions built from a type and subtype never hold null lists.
		/// </summary>
		public DroneMission(string type, string subtype) : base(type, subtype)
		{
			this.tier1Rewards = new List<RandomReward>();
			this.tier2Rewards = new List<RandomReward>();
			this.tier3Rewards = new List<RandomReward>();
			this.tier4Rewards = new List<RandomReward>();
			this.tier5Rewards = new List<RandomReward>();
			this.tier6Rewards = new List<RandomReward>();
			this.tier7Rewards = new List<RandomReward>();
		}

		public DroneMission(DroneMissionMold mold) : this(mold.type, mold.subtype)
		{
			// The mold's raw category number is cast straight to the enum, with no range check.
			this.Category = (DroneMissionCategory)mold.category;
			this.Seconds = mold.seconds;
			// Each mold tier array goes only into the list with the same number.
			GameData.CopyArrayToList(mold.tier1_rewards, this.tier1Rewards);
			GameData.CopyArrayToList(mold.tier2_rewards, this.tier2Rewards);
			GameData.CopyArrayToList(mold.tier3_rewards, this.tier3Rewards);
			GameData.CopyArrayToList(mold.tier4_rewards, this.tier4Rewards);
			GameData.CopyArrayToList(mold.tier5_rewards, this.tier5Rewards);
			GameData.CopyArrayToList(mold.tier6_rewards, this.tier6Rewards);
			GameData.CopyArrayToList(mold.tier7_rewards, this.tier7Rewards);
		}

		public static explicit operator DroneMission(DroneMissionMold mold)
		{
			// A null mold converts to null instead of throwing.
			if (mold == null) return null;

			return new DroneMission(mold);
		}
	}
}

/// <summary>
/// Pairs a granted amount with the subtype it applies to.
/// </summary>
public class DroneMissionReward
{
	public int quantity;
	public string subtype;

	public DroneMissionReward(int quantity, string subtype)
	{
		this.quantity = quantity;
		this.subtype = subtype;
	}
}

/// <summary>
/// Keeps the premium currency total apart from the other rewards.
/// </summary>
public class DroneMissionRewardContainer
{
	private long premiumCurrencyQuantity;
	private List<DroneMissionReward> rewards;

	public DroneMissionRewardContainer(long premiumCurrencyQuantity, List<DroneMissionReward> rewards)
	{
		this.premiumCurrencyQuantity = premiumCurrencyQuantity;
		// Stores the caller's list itself, so later changes to that list show up through
		// GetRewards.
		this.rewards = rewards;
	}
	
	public long GetPremiumCurrencyValue()
	{
		return this.premiumCurrencyQuantity;
	}

	public List<DroneMissionReward> GetRewards()
	{
		return this.rewards;
	}
}
