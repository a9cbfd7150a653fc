/// <summary>
/// City core subtypes, with other at 0 as the default value.
/// </summary>
public enum CityCoreSubtype
{
	other,
	headquarters,
	outpost_harvest,
	outpost_strategic
}
