/*
 * Holds one currency's amount together with fixed flags copied from its mold. Quantity changes
 * only through Set, Add and Subtract. The long overloads change it silently, while the Currency
 * overloads first check that the other currency shares this type and subtype and then queue
 * CurrencyChanged. Subtraction clamps at zero.
 */
using System;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace Darkzone.Game.Data
{
	public class Currency : GameData, INameable
	{
		public static readonly CurrencyType PremiumCurrency = CurrencyType.PREMIUM;

		private readonly string name;
		private readonly bool tradable;
		private readonly bool requireStorage;
		private readonly bool rare;
		private readonly bool premium;
		/// <summary>
		/// The only mutable field; the constructor fixes all the others.
		/// </summary>
		private long quantity;

		public Currency(CurrencyMold baseCurrency) : base(baseCurrency.type, baseCurrency.subtype)
		{
			this.name = baseCurrency.name;
			this.tradable = baseCurrency.tradable;
			this.requireStorage = baseCurrency.req_storage;
			this.rare = baseCurrency.rare;
			this.premium = baseCurrency.premium;
			this.quantity = baseCurrency.quantity;
		}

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

		/// <summary>
		/// Returns null when no mold exists; otherwise the given amount replaces the mold's
		/// quantity.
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

		public void Set(long value)
		{
			quantity = value;
		}

		public void Add(long value)
		{
			quantity += value;
		}

		/// <summary>
		/// Clamps rather than going negative, so 10 minus 25 leaves 0.
		/// </summary>
		public void Subtract(long value)
		{
			quantity -= value;

			if (quantity < 0)
			{
				quantity = 0;
			}
		}

		/// <summary>
		/// Throws ArgumentNullException when either side lacks a type or subtype and
		/// ArgumentException when they differ, so this method never mixes amounts across
		/// currencies.
		/// </summary>
		public void Add(Currency currency)
		{
			if (currency == null || type == null || subtype == null || currency.type == null || currency.subtype == null)
			{
				throw new ArgumentNullException("Currencies must have a type and subtype");
			}
			else if ((!type.Equals(currency.type)) || (!subtype.Equals(currency.subtype)))
			{
				throw new ArgumentException("Currencies must be the same type and subtype");
			}

			Add(currency.quantity);

			MessageQueue.Invoke(CurrencyChanged, this);
		}

		public void Subtract(Currency currency)
		{
			if (currency == null || type == null || subtype == null || currency.type == null || currency.subtype == null)
			{
				throw new ArgumentNullException("Currencies must have a type and subtype");
			}
			else if ((!type.Equals(currency.type)) || (!subtype.Equals(currency.subtype)))
			{
				throw new ArgumentException("Currencies must be the same type and subtype");
			}

			Subtract(currency.quantity);

			MessageQueue.Invoke(CurrencyChanged, this);
		}

		public string GetName()
		{
			return this.name;
		}
	}
}
