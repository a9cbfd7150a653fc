using System;
using MeltaTro.Data;

/// <summary>
/// A production queue change; unit is the unit queued or completed, null for the other events.
/// </summary>
public class ProductionQueueEventArgs : EventArgs
{
	public readonly ProductionQueue queue;
	public readonly Unit unit;
	public readonly ProductionEventType eventType;

	public ProductionQueueEventArgs(ProductionQueue queue, ProductionEventType eventType) : this(queue, null, eventType)
	{
	}

	public ProductionQueueEventArgs(ProductionQueue queue, Unit unit, ProductionEventType eventType)
	{
		this.queue = queue;
		this.unit = unit;
		this.eventType = eventType;
	}
}
