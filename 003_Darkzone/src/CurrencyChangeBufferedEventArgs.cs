/*
 * Immutable record of one currency change: its source, subtype, the change and the resulting
 * total. All are stored as given, with no check that they agree.
 */
using System;

public class CurrencyChangeBufferedEventArgs: EventArgs
{

	public readonly CurrencySource source;
	public readonly string subtype;
	public readonly long change;
	public readonly long result;
	
	public CurrencyChangeBufferedEventArgs(CurrencySource source, string subtype, long change, long result)
	{
		this.source = source;
		this.subtype = subtype;
		this.change = change;
		this.result = result;
	}
	
}
