using System;
using MeltaTro.Data;

/// <summary>
/// A research and what happened to it.
/// </summary>
public class ResearchEventArgs : EventArgs
{
	public ResearchEventArgs(Research research, ResearchEventType eventType)
	{
		Research = research;
		EventType = eventType;
	}

	public Research Research { get; private set; }
	public ResearchEventType EventType { get; private set; }
}
