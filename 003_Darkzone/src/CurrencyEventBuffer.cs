/// <summary>This class is not thread safe (on purpose).
/// If a thread safe buffer is needed one can be created or
/// this could be properly rewritten with synchronization.</summary>
/// <remarks>Only buffers changes and does not create new ones.
/// If this is the behavior desired reset must be called.</remarks>
public class CurrencyEventBuffer
{
	public readonly CurrencySource currencySource;
	public readonly string currencySubtype;

	/// <summary>
	/// Accumulates the net change since the last Reset; for example, +30 then -10 gives 20.
	/// </summary>
	public long change;
	public long current;

	public CurrencyEventBuffer(CurrencySource currencySource
		, string currencySubtype)
	{
		this.currencySource = currencySource;
		this.currencySubtype = currencySubtype;
	}

	/// <summary>Adjust the buffer with the latest change. The change amount is added to the buffer
	/// and the value current replaces the buffers value.</summary>
	/// <param name="quantity">The net change in currency with respect to current.</param>
	/// <param name="current">What the currency is currently (after the change).</param>
	public void Adjust(long quantity, long current)
	{
		// current is overwritten, not summed, so it always holds the balance after the latest
		// change.
		this.current = current;
		change += quantity;
	}

	/// <summary>Begins buffer dormant again.</summary>
	public void Reset()
	{
		change = 0;
		current = 0;
	}
}
