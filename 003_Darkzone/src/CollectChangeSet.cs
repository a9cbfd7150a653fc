/*
 * Gathers the results of one collection pass. Each Add puts the gained currency into a single
 * CurrencySet and appends the source structure. ReachedCurrencyLimit records subtypes that hit a
 * cap. The getters return the live collections, not copies.
 */
using System.Collections.Generic;
using MeltaTro.Data;

public class CollectChangeSet
{

	private static CollectChangeSet empty;

	private CurrencySet currencyCollected;
	private List<string> currencyLimitsReached;
	private List<Structure> collectedStructures;
	
	public CollectChangeSet()
	{
		currencyCollected = new CurrencySet(1);
		currencyLimitsReached = new List<string>();

		collectedStructures = new List<Structure>();
	}

	/// <summary>
	/// Empty creates one shared instance on its first call and returns that same instance on every
	/// later call. The instance is mutable, so anything added to it is seen by all later callers of
	/// Empty.
	/// </summary>
	public static CollectChangeSet Empty()
	{
		if (empty == null)
		{
			empty = new CollectChangeSet();
		}
		
		return empty;
	}

	public void ReachedCurrencyLimit(Currency currency)
	{
		ReachedCurrencyLimit(currency.Subtype);
	}
	
	public void ReachedCurrencyLimit(string currencySubtype)
	{
		currencyLimitsReached.Add(currencySubtype);
	}

	public void Add(Structure structure, string currencySubtype, long added)
	{
		currencyCollected.Add(currencySubtype, added);
		// A structure is appended once per Add call, so a structure that yields several currencies
		// is listed once for each.
		collectedStructures.Add(structure);
	}

	public void Add(Structure structure, Currency currency)
	{
		currencyCollected.Add(currency);
		collectedStructures.Add(structure);
	}

	public CurrencySet GetCurrencyCollected()
	{
		return currencyCollected;
	}

	public List<Structure> GetStructuresCollectedFrom()
	{
		return collectedStructures;
	}

	public List<string> GetCurrencyLimitsReached()
	{
		return currencyLimitsReached;
	}

	public bool HasCollectedCurrency()
	{
		return currencyCollected.ContainsCurrency();
	}

}
