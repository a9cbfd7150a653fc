/// <summary>
/// City kinds: home is 0 and outpost is 1, and FORTRESS is another name for home.
/// </summary>
public enum CityType
{
	home,
	outpost,
	FORTRESS = home
}
