/*
 * Store data read from JSON: orders, purchases, purchase levels and sales. Each mold parses keys
 * one at a time in OnParseKey, makes a shallow field-for-field copy in DoClone, and becomes its
 * GameData type through an explicit cast that Convert calls, with a null mold mapping to null.
 * OrderMold and SaleMold both hold a target_purchase string, and PurchaseMold exposes its name
 * through INameable.GetName. Nested RewardMold and RequirementMold values are parsed with this
 * instance's isMold flag.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using JsonRefsAccess;
using LitJson;

namespace Darkzone.Game.Data.Json
{
	/// <summary>
	/// An order record: the target purchase, currency, quantity, price, created and finalized
	/// timestamps, and a transaction id.
	/// </summary>
	[ClassReference("6.1.0/order")]
	public class OrderMold : JsonGameMold
	{
		public string target_purchase;
		public string currency;
		public long uid;
		public int quantity;
		public int price;
		public long created_ts;
		public long finalized_ts;
		public string transaction_id;

		public OrderMold() : base("order") { }

		public override JsonGameMold CloneNew()
		{
			return new OrderMold();
		}

		/// <summary>
		/// Copies all eight fields. Every field here is a string or a value type, so the clone
		/// shares no mutable state with the source.
		/// </summary>
		protected override object DoClone()
		{
			return new OrderMold()
			{
				target_purchase = this.target_purchase,
				currency = this.currency,
				uid = this.uid,
				quantity = this.quantity,
				price = this.price,
				created_ts = this.created_ts,
				finalized_ts = this.finalized_ts,
				transaction_id = this.transaction_id,
			};
		}

		public override GameData Convert()
		{
			return (Order) this;
		}

		public static explicit operator Order(OrderMold mold)
		{
			if(mold == null)
			{
				return null;
			}
			return new Order(mold);
		}

		/// <summary>
		/// Strings and ints are read with direct casts, which throw on a type mismatch. The two
		/// timestamps go through GetLong(false), and uid goes through GetLong().
		/// </summary>
		protected override void OnParseKey(string key, JsonData value)
		{
			switch(key)
			{
				case "target_purchase":
					target_purchase = (string) value;
					break;
				case "currency":
					currency = (string) value;
					break;
				case "uid":
					uid = value.GetLong();
					break;
				case "quantity":
					quantity = (int) value;
					break;
				case "price":
					price = (int) value;
					break;
				case "created_ts":
					created_ts = value.GetLong(false);
					break;
				case "finalized_ts":
					finalized_ts = value.GetLong(false);
					break;
				case "transaction_id":
					transaction_id = (string) value;
					break;
			}
		}
	}

	/// <summary>
	/// A reward paired with the xp_required value for that level.
	/// </summary>
	[ClassReference("6.1.0/purchase_level")]
	public class PurchaseLevelMold : JsonGameMold
	{
		public RewardMold reward;
		public long xp_required;

		public PurchaseLevelMold() : base("purchase_level") { }

		public override JsonGameMold CloneNew()
		{
			return new PurchaseLevelMold();
		}

		/// <summary>
		/// The reward mold is shared with the clone, not copied.
		/// </summary>
		protected override object DoClone()
		{
			return new PurchaseLevelMold
			{
				reward = this.reward,
				xp_required = this.xp_required
			};
		}

		public override GameData Convert()
		{
			return (PurchaseLevel) this;
		}

		public static explicit operator PurchaseLevel(PurchaseLevelMold mold)
		{
			if(mold == null)
			{
				return null;
			}
			return new PurchaseLevel(mold);
		}

		/// <summary>
		/// Keys other than reward and xp_required are ignored.
		/// </summary>
		protected override void OnParseKey(string key, JsonData value)
		{
			switch(key)
			{
				case "reward":
					reward = value.ParseBaseObject<RewardMold>(isMold);
					break;
				case "xp_required":
					xp_required = value.GetLong();
					break;
			}
		}
	}

	/// <summary>
	/// A named purchase with a reward, an unlock flag and tier, style and extra_value integers.
	/// </summary>
	[ClassReference("6.1.0/purchase")]
	public class PurchaseMold : JsonGameMold, INameable
	{
		public string name;
		public RewardMold reward;
		public bool require_unlock;
		public int tier;
		public int style;
		public int extra_value;

		public PurchaseMold() : base("purchase") { }

		public override JsonGameMold CloneNew()
		{
			return new PurchaseMold();
		}

		/// <summary>
		/// Shallow copy. The clone and the source hold the same RewardMold.
		/// </summary>
		protected override object DoClone()
		{
			return new PurchaseMold
			{
				name = this.name,
				reward = this.reward,
				require_unlock = this.require_unlock,
				tier = this.tier,
				style = this.style,
				extra_value = this.extra_value
			};
		}

		public override GameData Convert()
		{
			return (Purchase) this;
		}

		public static explicit operator Purchase(PurchaseMold mold)
		{
			if(mold == null)
			{
				return null;
			}
			return new Purchase(mold);
		}

		/// <summary>
		/// require_unlock is a direct bool cast, and tier, style and extra_value are direct int
		/// casts. Each one throws if the JSON holds another type.
		/// </summary>
		protected override void OnParseKey(string key, JsonData value)
		{
			switch(key)
			{
				case "name":
					name = (string) value;
					break;
				case "reward":
					reward = value.ParseBaseObject<RewardMold>(isMold);
					break;
				case "require_unlock":
					require_unlock = (bool) value;
					break;
				case "tier":
					tier = (int) value;
					break;
				case "style":
					style = (int) value;
					break;
				case "extra_value":
					extra_value = (int) value;
					break;
			}
		}

		/// <summary>
		/// Implements INameable by returning the parsed name, which is null until a name key has
		/// been read.
		/// </summary>
		public string GetName()
		{
			return name;
		}
	}

	/// <summary>
	/// Sale state for one target purchase: purchased and active flags, duration, two reoffer
	/// delays, an expiry timestamp and requirements.
	/// </summary>
	[ClassReference("6.1.0/sale")]
	public class SaleMold : JsonGameMold
	{
		public bool purchased;
		public bool active;
		public string target_purchase;
		public int duration;
		public int reoffer_expire_delay;
		public int reoffer_purchase_delay;
		public long expire_ts;
		public RequirementMold[] requirements;

		public SaleMold() : base("sale") { }

		public override JsonGameMold CloneNew()
		{
			return new SaleMold();
		}

		/// <summary>
		/// The requirements array is shared between the clone and the source.
		/// </summary>
		protected override object DoClone()
		{
			return new SaleMold
			{
				purchased = this.purchased,
				active = this.active,
				target_purchase = this.target_purchase,
				duration = this.duration,
				reoffer_expire_delay = this.reoffer_expire_delay,
				reoffer_purchase_delay = this.reoffer_purchase_delay,
				expire_ts = this.expire_ts,
				requirements = this.requirements,
			};
		}

		public override GameData Convert()
		{
			return (Sale) this;
		}

		public static explicit operator Sale(SaleMold mold)
		{
			if(mold == null)
			{
				return null;
			}
			return new Sale(mold);
		}

		/// <summary>
		/// The two boolean fields are read in different ways: purchased uses a direct cast, while
		/// active uses GetBoolean().
		/// </summary>
		protected override void OnParseKey(string key, JsonData value)
		{
			switch(key)
			{
				case "purchased":
					purchased = (bool) value;
					break;
				case "active":
					active = value.GetBoolean();
					break;
				case "target_purchase":
					target_purchase = (string) value;
					break;
				case "duration":
					duration = (int) value;
					break;
				case "reoffer_expire_delay":
					reoffer_expire_delay = (int) value;
					break;
				case "reoffer_purchase_delay":
					reoffer_purchase_delay = (int) value;
					break;
				case "expire_ts":
					expire_ts = value.GetLong(false);
					break;
				case "requirements":
					requirements = value.ParseBaseObjectArray(requirements, isMold);
					break;
			}
		}
	}
}
