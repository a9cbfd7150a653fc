/// <summary>
/// Collect scopes: everything, one city or one structure.
/// </summary>
public enum CollectEventType
{
	CollectAll,
	CollectCity,
	CollectStructure
}
