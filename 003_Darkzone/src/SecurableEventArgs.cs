using System;
using MeltaTro.Data;

/// <summary>
/// A change to the securable locations of the realm (mothership, silos), or a nuke launched from a
/// silo at a target tile; location is null for the events that concern them all.
/// </summary>
public class SecurableEventArgs : EventArgs
{
	public readonly SecurableEventType eventType;
	private readonly Location location;
	private readonly MothershipStatusType previousStatus;
	private readonly WorldMapSilo silo;
	private readonly int targetX;
	private readonly int targetY;

	public SecurableEventArgs(SecurableEventType eventType) : this(eventType, null)
	{
	}

	public SecurableEventArgs(SecurableEventType eventType, Location location)
	{
		this.eventType = eventType;
		this.location = location;
	}

	public SecurableEventArgs(SecurableEventType eventType, MothershipStatusType previousStatus, Location location) : this(eventType, location)
	{
		this.previousStatus = previousStatus;
	}

	public SecurableEventArgs(SecurableEventType eventType, WorldMapSilo silo, int targetX, int targetY) : this(eventType)
	{
		this.silo = silo;
		this.targetX = targetX;
		this.targetY = targetY;
	}

	public Location GetSecurable()
	{
		return location;
	}

	public MothershipStatusType GetPreviousStatus()
	{
		return previousStatus;
	}

	public WorldMapSilo GetSilo()
	{
		return silo;
	}

	public int GetTargetX()
	{
		return targetX;
	}

	public int GetTargetY()
	{
		return targetY;
	}
}
