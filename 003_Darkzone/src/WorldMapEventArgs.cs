using System;
using MeltaTro.Data;

/// <summary>
/// A change the world map must show: a location removed, a city moved from (oldX, oldY) to (x, y),
/// or a city destroyed at (x, y).
/// </summary>
public class WorldMapEventArgs : EventArgs
{
	public readonly WorldMapEventType eventType;
	public readonly Location location;
	public readonly City city;
	public readonly int oldX;
	public readonly int oldY;
	public readonly int x;
	public readonly int y;

	public WorldMapEventArgs(WorldMapEventType eventType)
	{
		this.eventType = eventType;
	}

	public WorldMapEventArgs(WorldMapEventType eventType, Location location) : this(eventType)
	{
		this.location = location;
	}

	public WorldMapEventArgs(WorldMapEventType eventType, int x, int y) : this(eventType)
	{
		this.x = x;
		this.y = y;
	}

	public WorldMapEventArgs(WorldMapEventType eventType, City city, int oldX, int oldY, int x, int y) : this(eventType, x, y)
	{
		this.city = city;
		this.oldX = oldX;
		this.oldY = oldY;
	}
}
