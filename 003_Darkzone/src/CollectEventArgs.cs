/*
 * Pairs a collect event kind with the CollectChangeSet that holds what was gathered, handed to
 * listeners as given.
 */
using System;

public class CollectEventArgs: EventArgs
{

	public readonly CollectEventType eventType;
	public readonly CollectChangeSet changeSet;
	
	public CollectEventArgs(CollectEventType eventType, CollectChangeSet changeSet)
	{
		this.eventType = eventType;
		this.changeSet = changeSet;
	}
	
}
