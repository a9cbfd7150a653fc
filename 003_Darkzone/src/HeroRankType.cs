/// <summary>
/// Eight hero ranks in military order, from hero_private at 0 to hero_general at 7.
/// </summary>
public enum HeroRankType
{
    hero_private,
	hero_corporal,
	hero_sergeant,
	hero_lieutenant,
	hero_captain,
	hero_major,
	hero_colonel,
	hero_general
}
