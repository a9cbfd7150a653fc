/// <summary>
/// Realm age: New is 0, Established 1 and Veteran 3. Value 2 has no name, so Enum.IsDefined returns
/// false for it.
/// </summary>
public enum RealmAge
{
	New,
	Established,
	Veteran = 3
}
