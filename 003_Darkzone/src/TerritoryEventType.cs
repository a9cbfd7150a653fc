/// <summary>
/// Two kinds of territory event: a whole chunk, or a single tile.
/// </summary>
public enum TerritoryEventType
{
	Chunk,
	Tile
}
