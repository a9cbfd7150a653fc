/// <summary>
/// Tags a map location as land (0) or water (1) and declares int explicitly as the underlying type.
/// </summary>
public enum LocationType : int
{
	land,
	water
}
