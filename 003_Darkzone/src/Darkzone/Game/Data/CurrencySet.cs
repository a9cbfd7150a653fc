/*
 * Keeps a player's currencies as a list searched by subtype and applies changes by subtype on top
 * of Currency. Add creates a currency from its mold when the set lacks it, while Subtract requires
 * one to exist. Both queue CurrencyChanged with the signed change and, when an event buffer has
 * been set, report the change and the new total to it. Missing currencies read as a quantity of 0.
 */
using System;
using System.Collections.Generic;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.Data
{
	public class CurrencySet
	{
		protected readonly List<Currency> currencies;
		private CurrencySetEventBuffer eventBuffer;

		public CurrencySet(int capacity = 1)
		{
			currencies = new List<Currency>(capacity);
		}

		public CurrencySet(CurrencyMold[] currencyData)
		{
			currencies = new List<Currency>(currencyData.Length);
			GameData.CopyArrayToList(currencyData, currencies);
		}

		/// <summary>
		/// Keeps the passed list itself, so later changes through the set show in the caller's list
		/// and the reverse.
		/// </summary>
		public CurrencySet(List<Currency> currencies)
		{
			this.currencies = currencies;
		}

		public event EventHandler CurrencyChanged;

		/// <summary>
		/// Copies the molds into the list without checking for subtypes already present, then
		/// queues CurrencyChanged.
		/// </summary>
		public void AddCurrencies(CurrencyMold[] currencyData)
		{
			GameData.CopyArrayToList(currencyData, currencies);
			MessageQueue.Invoke(CurrencyChanged);
		}

		//Works for most current currencies, but the system can now support infinite types, so use subtype.
		public long Quantity(CurrencyType currencyType)
		{
			return Quantity(EnumUtils.GetCurrencyKey(currencyType));
		}

		public long Quantity(string subtype)
		{
			Currency currency = Get(subtype);
			return (currency != null) ? currency.Quantity : 0;
		}

		/// <summary>
		/// True when at least one currency has a positive amount; an empty set returns false.
		/// </summary>
		public bool ContainsCurrency() 
		{
			for (int i = 0; i < currencies.Count; i++)
			{
				Currency currency = currencies[i];
				if (currency.Quantity > 0)
				{
					return true;
				}
			}
			return false;
		}

		public Currency First()
		{
			if (this.currencies != null && this.currencies.Count > 0)
			{
				return this.currencies[0];
			}
			return null;
		}

		//Works for most current currencies, but the system can now support infinite types, so use subtype.
		public Currency Get(CurrencyType currencyType)
		{
			return Get(EnumUtils.GetCurrencyKey(currencyType));
		}

		/// <summary>
		/// Searches linearly and returns the first currency with this subtype; a null subtype is
		/// logged and gives null.
		/// </summary>
		public Currency Get(string subtype)
		{
            if (subtype == null)
            {
                LogUtils.LogError("CurrencySet.Get() Subtype was null: " + subtype);
                return null;
            }

			for (int i = 0; i < currencies.Count; i++)
			{
				Currency currency = currencies[i];
				if (subtype.Equals(currency.Subtype))
				{
					return currency;
				}
			}
			return null;
		}

		public List<Currency> GetCurrencies()
		{
			return currencies;
		}

		public bool CanAdd(string subtype, long quantity)
		{
			return true;
		}

		/// <summary>
		/// False when the currency is absent, since nothing can be taken from it.
		/// </summary>
		public bool CanSubtract(string subtype, long quantity)
		{
			Currency currency = Get(subtype);
			return (currency != null) && currency.Quantity >= quantity;
		}

		/// <summary>
		/// Throws ArgumentNullException when the subtype has no mold, before anything is added to
		/// the list.
		/// </summary>
		public void Add(string subtype, long quantity)
		{
			Currency currency = Get(subtype);

			if (currency == null)
			{
				currency = Currency.Create(subtype, 0);

				if (currency == null)
				{
					throw new ArgumentNullException("Unable to create a currency of subtype: " + subtype);
				}

				currencies.Add(currency);
			}

			currency.Add(quantity);
			MessageQueue.Invoke(CurrencyChanged, currency, new ValueChangeEventArgs(quantity));

			if (eventBuffer != null)
			{
				eventBuffer.Adjust(CurrencySource.Default, currency.Subtype, quantity, currency.Quantity);
			}
		}

		/// <summary>
		/// The events report the requested amount even when Currency clamps: holding 10 and
		/// subtracting 25 leaves 0 but reports -25.
		/// </summary>
		public void Subtract(string subtype, long quantity)
		{
			Currency currency = Get(subtype);

			if (currency == null)
			{
				throw new ArgumentNullException("No currency can be subtracted.");
			}

			currency.Subtract(quantity);

			MessageQueue.Invoke(CurrencyChanged, currency, new ValueChangeEventArgs(-quantity));

			if (eventBuffer != null)
			{
				eventBuffer.Adjust(CurrencySource.Default, currency.Subtype, -quantity, currency.Quantity);
			}
		}

		public void Add(Currency currencyToAdd)
		{
			this.Add(currencyToAdd.Subtype, currencyToAdd.Quantity);
		}

		public void Subtract(Currency currency)
		{
			this.Subtract(currency.Subtype, currency.Quantity);
		}

		public CurrencySetEventBuffer GetEventBuffer()
		{
			return this.eventBuffer;
		}

		public void SetEventBuffer(CurrencySetEventBuffer eventBuffer)
		{
			this.eventBuffer = eventBuffer;
		}
	}
}
