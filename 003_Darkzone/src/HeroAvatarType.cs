/// <summary>
/// Six hero avatars alternating male and female, with none last at 6.
/// </summary>
public enum HeroAvatarType
{
    hero_avatar_male_1,
    hero_avatar_female_1,
    hero_avatar_male_2,
    hero_avatar_female_2,
    hero_avatar_male_3,
    hero_avatar_female_3,
    none
}
