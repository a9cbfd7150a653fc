/*
 * Immutable report of a march event. It holds the player, the march, one of the nested
 * MarchEventType values and a silent flag. All fields are readonly and exposed only through
 * getters.
 */
using System;
using MeltaTro.Data;

public class MarchEventArgs : EventArgs
{

	private readonly Player player;
	private readonly March march;
	private readonly MarchEventType eventType;
	private readonly bool silent;
	
	public MarchEventArgs(Player player, March march, MarchEventType eventType, bool silent)
	{
		this.player = player;
		this.march = march;
		this.eventType = eventType;
		this.silent = silent;
	}

	public Player Player
	{
		get
		{
			return player;
		}
	}

	public March March
	{
		get
		{
			return march;
		}
	}

	public MarchEventType EventType
	{
		get
		{
			return eventType;
		}
	}

	public bool Silent
	{
		get
		{
			return silent;
		}
	}

	public enum MarchEventType {
		MarchStart,
		MarchResume,
		MarchInteract,
		MarchComplete,
		MarchRecall,
		MarchReturning
	}
}
