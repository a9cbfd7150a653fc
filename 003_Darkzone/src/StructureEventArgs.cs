using System;
using MeltaTro.Data;

/// <summary>
/// A structure and what happened to it.
/// </summary>
public class StructureEventArgs : EventArgs
{
	public StructureEventArgs(Structure structure, StructureEventType eventType)
	{
		Structure = structure;
		EventType = eventType;
	}

	public Structure Structure { get; private set; }
	public StructureEventType EventType { get; private set; }
}
