/// <summary>
/// What a world-map transaction deletes: a city or a location.
/// </summary>
public enum WorldMapTransactionType
{
	DeleteCity,
	DeleteLocation
}
