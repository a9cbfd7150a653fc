/*
 * Describes a counter change with its old and new amounts, for example previousQuantity 3 and
 * quantity 5 mean a rise of 2.
 */
using System;
using MeltaTro.Data;

public class CounterEventArgs : EventArgs
{
	public readonly Counter counter;
	public readonly CounterEventType eventType;
	public readonly long previousQuantity;
	public readonly long quantity;

	public CounterEventArgs(CounterEventType eventType, Counter counter, long previousQuantity)
	{
		this.eventType = eventType;
		this.counter = counter;
		this.previousQuantity = previousQuantity;

		// quantity is read once here, so later changes to counter leave this value as it was.
		quantity = counter.Quantity;
	}
}
