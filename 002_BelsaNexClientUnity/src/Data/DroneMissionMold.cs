/*
 * Describes a drone mission: a category, a seconds count and seven separate reward arrays, one per
 * tier. OnParseKey fills each field from its JSON key. It hands nested objects to ParseBaseObject
 * and ParseBaseObjectArray along with the mold manager and the isMold flag. DoClone then copies
 * the fields into a new instance.
 */
using System;
using BelsaNex.ClientUnity;
using LitJson;
using BelsaNex.ClientUnity.Data.Interfaces;
namespace BelsaNex.ClientUnity.Data
{
public partial class DroneMissionMold : JsonGameMold
	{
		public DroneMissionCategoryMold category;
		public System.Int32 seconds;
		/// <summary>
		/// The tiers are stored as seven independent fields, not as one array indexed by tier, so
		/// code that walks all tiers must name each field.
		/// </summary>
		public RandomRewardMold[] tier1_rewards;
		public RandomRewardMold[] tier2_rewards;
		public RandomRewardMold[] tier3_rewards;
		public RandomRewardMold[] tier4_rewards;
		public RandomRewardMold[] tier5_rewards;
		public RandomRewardMold[] tier6_rewards;
		public RandomRewardMold[] tier7_rewards;

		public DroneMissionMold()
		: base("drone_mission")
		{
		}

		public override JsonGameMold CloneNew()
		{
			return new DroneMissionMold();
		}

		protected override object DoClone()
		{
			// Shallow copy: the category object and every reward array are shared with the source,
			// so changing an element of tier1_rewards in the copy also changes it in the original.
			return new DroneMissionMold()
			{
		 category = this.category, seconds = this.seconds, tier1_rewards = this.tier1_rewards, tier2_rewards = this.tier2_rewards, tier3_rewards = this.tier3_rewards, tier4_rewards = this.tier4_rewards, tier5_rewards = this.tier5_rewards, tier6_rewards = this.tier6_rewards, tier7_rewards = this.tier7_rewards
			};
		}

		protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
		{
			switch(key)
			{
				case "category":
				{
					category = value.ParseBaseObject<DroneMissionCategoryMold>(moldManager, isMold);
					break;
				}
				case "seconds":
				{
					seconds = (int) value;
					break;
				}
				case "tier1_rewards":
				{
					tier1_rewards = value.ParseBaseObjectArray<RandomRewardMold>(moldManager, isMold);
					break;
				}
				case "tier2_rewards":
				{
					tier2_rewards = value.ParseBaseObjectArray<RandomRewardMold>(moldManager, isMold);
					break;
				}
				case "tier3_rewards":
				{
					tier3_rewards = value.ParseBaseObjectArray<RandomRewardMold>(moldManager, isMold);
					break;
				}
				case "tier4_rewards":
				{
					tier4_rewards = value.ParseBaseObjectArray<RandomRewardMold>(moldManager, isMold);
					break;
				}
				case "tier5_rewards":
				{
					tier5_rewards = value.ParseBaseObjectArray<RandomRewardMold>(moldManager, isMold);
					break;
				}
				case "tier6_rewards":
				{
					tier6_rewards = value.ParseBaseObjectArray<RandomRewardMold>(moldManager, isMold);
					break;
				}
				case "tier7_rewards":
				{
					tier7_rewards = value.ParseBaseObjectArray<RandomRewardMold>(moldManager, isMold);
					break;
				}
			}
		}
	}
}
