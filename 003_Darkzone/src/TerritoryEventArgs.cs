using System;

/// <summary>
/// Territory that arrived with a whole grid (Chunk), or one tile that changed at position (Tile).
/// </summary>
public class TerritoryEventArgs : EventArgs
{
	public readonly TerritoryEventType eventType;
	public readonly RealmGridData data;
	public readonly TerritoryTile tile;
	public readonly RealmVectorStruct position;

	public TerritoryEventArgs(RealmGridData data)
	{
		this.eventType = TerritoryEventType.Chunk;
		this.data = data;
	}

	public TerritoryEventArgs(RealmGridData data, TerritoryTile tile, RealmVectorStruct position)
	{
		this.eventType = TerritoryEventType.Tile;
		this.data = data;
		this.tile = tile;
		this.position = position;
	}
}
