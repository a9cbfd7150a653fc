/*
 * A sale offer copied from a SaleMold: purchase and active flags, target purchase, duration, the
 * two reoffer delays, the expiry timestamp and its requirements. Values are copied once at
 * construction, and nothing in this class updates them afterwards.
 */
using BelsaNex.ClientUnity.Data;
using Darkzone.Game.Data.Json;
using System.Collections.Generic;

namespace Darkzone.Game.Data
{
	public class Sale : GameData
	{
		public bool Purchased {get; set;}
		public bool Active {get; set;}
		public string TargetPurchase {get; set;}
		public int Duration {get; set;}
		public int ReofferExpireDelay {get; set;}
		public int ReofferPurchaseDelay {get; set;}
		public long ExpireTime {get; set;}

		public List<Requirement> requirements;

		public Sale(string type, string subtype) : base(type, subtype)
		{
			requirements = new List<Requirement>();
		}

		/// <summary>
		/// expire_ts maps to ExpireTime, and CopyArrayToList fills the list created by the chained
		/// constructor.
		/// </summary>
		public Sale(SaleMold mold) : this(mold.type, mold.subtype)
		{
			Purchased = mold.purchased;
			Active = mold.active;
			TargetPurchase = mold.target_purchase;
			Duration = mold.duration;
			ReofferExpireDelay = mold.reoffer_expire_delay;
			ReofferPurchaseDelay = mold.reoffer_purchase_delay;
			ExpireTime = mold.expire_ts;

			CopyArrayToList(mold.requirements, requirements);
		}
	}
}
