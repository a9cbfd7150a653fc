using System;

/// <summary>
/// The answer to a name check: whether the name exists, or whether it was refused by the filter.
/// </summary>
public class UniqueNameCheckEventArgs : EventArgs
{
	public UniqueNameCheckEventArgs(UniqueNameCheckEventType eventType, bool exists, bool filtered = false)
	{
		EventType = eventType;
		Exists = exists;
		Filtered = filtered;
	}

	public UniqueNameCheckEventType EventType { get; private set; }
	public bool Exists { get; private set; }
	public bool Filtered { get; private set; }
}
