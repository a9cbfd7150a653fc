/// <summary>
/// What a realm load centred on: None 0, City 1, Location 2, March 3.
/// </summary>
public enum RealmLoadResult
{
	None,
	City,
	Location,
	March
}
