/// <summary>
/// The titles a realm owner can grant. EnumUtils.GetTitleType maps each from its subtype.
/// </summary>
public enum TitleType
{
	DefenderOfMeltaTro,
	TheCommando,
	TheStrategist,
	TheEconomist,
	TheScientist,
	TheExterminator,
	TheMotivator,
	TheDrillSergeant,
	TheTraitor,
	TheInjured,
	TheSlow,
	TheWasteful,
	TheWeak,
	TheSimple,
	TheFeeble
}
