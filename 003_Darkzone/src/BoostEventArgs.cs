using System;

/// <summary>
/// A boost item was used on something of the given boost type and subtype.
/// </summary>
public class BoostEventArgs : EventArgs
{
	private readonly BoostType eventType;
	private readonly string subtype;

	public BoostEventArgs(BoostType eventType, string subtype)
	{
		this.eventType = eventType;
		this.subtype = subtype;
	}

	public BoostType GetEventType()
	{
		return eventType;
	}
}
