using System;

/// <summary>
/// Base of the events the tutorial listens to; EventType tells which subclass it is.
/// </summary>
public abstract class TutorialEventArgs : EventArgs
{
	protected TutorialEventArgs(TutorialEventType eventType)
	{
		EventType = eventType;
	}

	public TutorialEventType EventType { get; private set; }
}
