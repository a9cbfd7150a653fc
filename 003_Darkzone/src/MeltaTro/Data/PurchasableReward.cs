/*
 * Builds a reward that can be bought a limited number of times from its mold: the limit is copied,
 * the nested reward mold goes through Reward's explicit cast, and each mold cost is copied into
 * the costs list.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data {
	public class PurchasableReward : GameData {
		
		public int Limit { get; set; }
		public Reward Reward { get; set; }

		public List<Cost> costs;

		public PurchasableReward(string type, string subtype) : base(type, subtype) {
			costs = new List<Cost>();
		}
		
		public PurchasableReward(PurchasableRewardMold mold) : this(mold.type, mold.subtype) {
			this.Limit = mold.limit;
			CopyArrayToList(mold.costs, costs);
			this.Reward = (Reward)mold.reward;
		}
		
		/// <summary>
		/// A null mold gives null, so optional nested molds convert without a separate check.
		/// </summary>
		public static explicit operator PurchasableReward(PurchasableRewardMold mold) {
			if(mold == null) {
				return null;
			}
			
			return new PurchasableReward(mold);
		}
	}
}
