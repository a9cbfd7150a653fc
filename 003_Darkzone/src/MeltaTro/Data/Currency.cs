/*
 * Holds one currency's mold-defined flags and a mutable quantity. Create looks up the mold by
 * subtype and overrides its quantity. The long-valued Set, Add and Subtract change the quantity
 * without raising anything. The Currency-valued Add and Subtract first check that both currencies
 * share type and subtype, then raise CurrencyChanged through MessageQueue.
 */
using System;
using BelsaNex;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace MeltaTro.Data
{
	public class Currency : GameData, INameable
	{
		public static readonly CurrencyType PremiumCurrency;
		public static readonly string GenerateModifier = "_generate_modifier";

		public Currency(CurrencyMold baseCurrency)
			: base(baseCurrency.type, baseCurrency.subtype)
		{
			name = baseCurrency.name;
			tradable = baseCurrency.tradable;
			requireStorage = baseCurrency.req_storage;
			rare = baseCurrency.rare;
			premium = baseCurrency.premium;
			quantity = baseCurrency.quantity;
		}

		public static explicit operator Currency(CurrencyMold mold)
		{
			if (mold == null)
			{
				return null;
			}
			return new Currency(mold);
		}

		/// <summary>
		/// Returns null when no CurrencyMold exists for the subtype; otherwise the given quantity
		/// replaces the mold's own quantity.
		/// </summary>
		public static Currency Create(string subtype, long quantity)
		{
			CurrencyMold mold = MoldManager.Get().GetMold<CurrencyMold>(subtype);
			if (mold == null)
			{
				return null;
			}
			Currency currency = new Currency(mold);
			currency.Set(quantity);
			return currency;
		}


		private readonly string name;
		private readonly bool tradable;
		private readonly bool requireStorage;
		private readonly bool rare;
		private readonly bool premium;
		private long quantity;

		public event EventHandler CurrencyChanged;

		public string Name
		{
			get { return name; }
		}

		public bool Tradable
		{
			get { return tradable; }
		}

		public bool RequireStorage
		{
			get { return requireStorage; }
		}

		public bool Rare
		{
			get { return rare; }
		}

		public bool Premium
		{
			get { return premium; }
		}

		public long Quantity
		{
			get { return quantity; }
		}

		public void Set(long value)
		{
			quantity = value;
		}

		public void Add(long value)
		{
			quantity += value;
		}

		public void Subtract(long value)
		{
			// Only this path clamps: holding 30 and subtracting 50 leaves 0, while Add and Set
			// store any value they get.
			quantity -= value;
			if (quantity < 0)
			{
				quantity = 0;
			}
		}

		public void Add(Currency currency)
		{
			// ArgumentNullException is also thrown when this currency, not the argument, lacks a
			// type or subtype.
			if (currency == null || type == null || subtype == null ||
			    currency.type == null || currency.subtype == null)
			{
				throw new ArgumentNullException("Currencies must have a type and subtype");
			}
			// Both type and subtype are compared by exact string equality. A mismatch throws
			// before the quantity changes, so no event is raised.
			if (!type.Equals(currency.type) || !subtype.Equals(currency.subtype))
			{
				throw new ArgumentException("Currencies must be the same type and subtype");
			}
			Add(currency.quantity);
			MessageQueue.Invoke(CurrencyChanged, this);
		}

		public void Subtract(Currency currency)
		{
			if (currency == null || type == null || subtype == null ||
			    currency.type == null || currency.subtype == null)
			{
				throw new ArgumentNullException("Currencies must have a type and subtype");
			}
			if (!type.Equals(currency.type) || !subtype.Equals(currency.subtype))
			{
				throw new ArgumentException("Currencies must be the same type and subtype");
			}
			Subtract(currency.quantity);
			MessageQueue.Invoke(CurrencyChanged, this);
		}

		public string GetName()
		{
			return name;
		}
	}
}
