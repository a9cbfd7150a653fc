/*
 * Holds a sale offer's state from its mold: purchased and active flags, the target purchase,
 * duration, re-offer delays, expiry timestamp and a list of requirements. The type/subtype
 * constructor only creates the empty requirement list. The mold constructor chains to it, then
 * copies the fields and requirements.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data {
	public class Sale : GameData {
		
		public bool Purchased { get; set; }
		public bool Active { get; set; }
		public string TargetPurchase { get; set; }
		public int Duration { get; set; }
		public int ReofferExpireDelay { get; set; }
		public int ReofferPurchaseDelay { get; set; }
		public long ExpireTime { get; set; }
	
		public List<Requirement> requirements;

		public Sale(string type, string subtype) : base(type, subtype) {
			requirements = new List<Requirement>();
		}
		
		public Sale(SaleMold mold) : this(mold.type, mold.subtype) {
			Purchased = mold.purchased;
			Active = mold.active;
			TargetPurchase = mold.target_purchase;
			Duration = mold.duration;
			ReofferExpireDelay = mold.reoffer_expire_delay;
			ReofferPurchaseDelay = mold.reoffer_purchase_delay;
			ExpireTime = mold.expire_ts;
	
			CopyArrayToList(mold.requirements, requirements);
		}
		
		public static explicit operator Sale(SaleMold mold) {
			if(mold == null) {
				return null;
			}
			
			return new Sale(mold);
		}
	}
}
