/// <summary>
/// Hero locations are valued 0 to 5; Unknown equals NoHero and None equals InvalidPlayer.
/// </summary>
public enum HeroLocationType {
	NoHero,
	PrimaryHeroStructure,
	Hospital,
	March,
	Captured,
	InvalidPlayer,
	Unknown = NoHero,
	None = InvalidPlayer
}
