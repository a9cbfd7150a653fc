/*
 * Turns mold records from the client data layer into game data objects for orders, purchases and
 * purchase levels. Each class has a constructor that passes the mold's type and subtype to the
 * base class and then copies the mold's fields into properties. Each class also has an explicit
 * cast that turns a null mold into null. Purchase and PurchaseLevel convert their reward with a
 * cast to Reward.
 */
namespace MeltaTro.Data
{

	using global::BelsaNex.ClientUnity.Data;

	public class Order : GameData
	{
		public Order(string type, string subtype) : base(type, subtype)
		{}

		/// <summary>
		/// The type and subtype constructor runs before any field is copied, so a null mold throws
		/// here when type is read.
		/// </summary>
		public Order(BelsaNex.ClientUnity.Data.OrderMold mold) :
			this(mold.type, mold.subtype)
		{
			TargetPurchase = mold.target_purchase;
			Currency = mold.currency;
			UniqueId = mold.uid;
			Quantity = mold.quantity;
			Price = mold.price;
			CreatedTime = mold.created_ts;
			FinalizedTime = mold.finalized_ts;
			TransactionId = mold.transaction_id;
		}

		public string TargetPurchase { get; set; }
		public string Currency { get; set; }
		public long UniqueId { get; set; }
		public int Quantity { get; set; }
		public int Price { get; set; }
		public long CreatedTime { get; set; }
		public long FinalizedTime { get; set; }
		public string TransactionId { get; set; }

		/// <summary>
		/// Gives the null-tolerant route, so (Order)null yields null instead of throwing in the
		/// constructor.
		/// </summary>
		public static explicit operator Order(BelsaNex.ClientUnity.Data.OrderMold mold)
		{
			if(mold == null) return null;

			return new Order(mold);
		}
	}

	public class Purchase : GameData
	{
		public Purchase(string type, string subtype) : base(type, subtype)
		{}

		public Purchase(BelsaNex.ClientUnity.Data.PurchaseMold mold) :
			this(mold.type, mold.subtype)
		{
			Name = mold.name;
			// Uses an explicit conversion to Reward from the mold's reward value.
			Reward = (Reward)mold.reward;
			RequireUnlock = mold.require_unlock;
			Tier = mold.tier;
			Style = mold.style;
			ExtraValue = mold.extra_value;
			Sku = mold.sku;
		}

		public string Name { get; set; }
		public Reward Reward { get; set; }
		public bool RequireUnlock { get; set; }
		public int Tier { get; set; }
		public int Style { get; set; }
		public int ExtraValue { get; set; }

		public string Sku { get; set; }

		public static explicit operator Purchase (BelsaNex.ClientUnity.Data.PurchaseMold mold)
		{
			if(mold == null) return null;

			return new Purchase(mold);
		}
	}

	public class PurchaseLevel : GameData
	{
		public PurchaseLevel(string type, string subtype) : base(type, subtype)
		{}

		public PurchaseLevel(BelsaNex.ClientUnity.Data.PurchaseLevelMold mold) :
			this(mold.type, mold.subtype)
		{
			Reward = (Reward)mold.reward;
			XpRequired = mold.xp_required;
		}

		public Reward Reward { get; set; }
		public long XpRequired { get; set; }

		public static explicit operator PurchaseLevel (BelsaNex.ClientUnity.Data.PurchaseLevelMold mold)
		{
			if(mold == null) return null;

			return new PurchaseLevel(mold);
		}
	}



}
