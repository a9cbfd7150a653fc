/*
 * Keeps a list of Currency objects looked up by subtype and applies changes to them. Add and
 * Subtract find or create the entry and change its quantity. They then raise CurrencyChanged
 * through MessageQueue with the signed amount. When an event buffer has been set, they also pass
 * that amount and the new quantity to it under CurrencySource.Default.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
	public class CurrencySet
	{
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
		/// Keeps the caller's list itself, not a copy, so later changes on either side are shared.
		/// </summary>
		public CurrencySet(List<Currency> currencies)
		{
			this.currencies = currencies;
		}


		protected readonly List<Currency> currencies;
		private CurrencySetEventBuffer eventBuffer;

		public event EventHandler CurrencyChanged;

		public void AddCurrencies(CurrencyMold[] currencyData)
		{
			GameData.CopyArrayToList(currencyData, currencies);
			MessageQueue.Invoke(CurrencyChanged);
		}

		public long Quantity(CurrencyType currencyType)
		{
			return Quantity(EnumUtils.GetCurrencyKey(currencyType));
		}

		public long Quantity(string subtype)
		{
			Currency currency = Get(subtype);
			return currency == null ? 0 : currency.Quantity;
		}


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
			if (currencies != null && currencies.Count > 0)
			{
				return currencies[0];
			}
			return null;
		}

		public Currency Get(CurrencyType currencyType)
		{
			return Get(EnumUtils.GetCurrencyKey(currencyType));
		}

		/// <summary>
		/// Linear search by exact subtype; with duplicate subtypes the first entry wins.
		/// </summary>
		public Currency Get(string subtype)
		{
			if (subtype == null)
			{
				LogUtils.LogError("CurrencySet.Get() Subtype was null: " + subtype);
				return null;
			}
			for (int index = 0; index < currencies.Count; index++)
			{
				Currency currency = currencies[index];
				if (subtype.Equals(currency.Subtype))
				{
					return currency;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the live list; changes made through it raise no event and skip the event buffer.
		/// </summary>
		public List<Currency> GetCurrencies()
		{
			return currencies;
		}

		public bool CanAdd(string subtype, long quantity)
		{
			return true;
		}

		public bool CanSubtract(string subtype, long quantity)
		{
			Currency currency = Get(subtype);
			// A missing currency gives false; holding 100 and asking for 100 gives true.
			return currency == null ? false : currency.Quantity >= quantity;
		}

		public void Add(string subtype, long quantity)
		{
			Currency currency = Get(subtype);
			if (currency == null)
			{
				// An unseen subtype is first added at zero, and this throws when no mold exists
				// for it.
				currency = Currency.Create(subtype, 0);
				if (currency == null)
				{
					throw new ArgumentNullException("Unable to create a currency of subtype: " + subtype);
				}
				currencies.Add(currency);
			}
			// Currency.Add(long) raises no event of its own; the set's event below is the only one
			// raised.
			currency.Add(quantity);
			MessageQueue.Invoke(CurrencyChanged, currency, new ValueChangeEventArgs(quantity));

			if (eventBuffer != null)
			{
				eventBuffer.Adjust(CurrencySource.Default, currency.Subtype, quantity, currency.Quantity);
			}
		}

		public void Subtract(string subtype, long quantity)
		{
			Currency currency = Get(subtype);
			if (currency == null)
			{
				throw new ArgumentNullException("No currency can be subtracted.");
			}
			// Currency.Subtract clamps at zero, but the event and buffer still get the requested
			// amount. Holding 30 and subtracting 50 reports -50 with a current quantity of 0.
			currency.Subtract(quantity);
			MessageQueue.Invoke(CurrencyChanged, currency, new ValueChangeEventArgs(-quantity));

			if (eventBuffer != null)
			{
				eventBuffer.Adjust(CurrencySource.Default, currency.Subtype, -quantity, currency.Quantity);
			}
		}

		public void Add(Currency currencyToAdd)
		{
			Add(currencyToAdd.Subtype, currencyToAdd.Quantity);
		}

		public void Subtract(Currency currency)
		{
			Subtract(currency.Subtype, currency.Quantity);
		}

		public CurrencySetEventBuffer GetEventBuffer()
		{
			return eventBuffer;
		}

		public void SetEventBuffer(CurrencySetEventBuffer eventBuffer)
		{
			this.eventBuffer = eventBuffer;
		}
	}
}
