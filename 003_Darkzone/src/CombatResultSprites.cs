/// <summary>
/// Combat result sprite keys: icons and banners for defeat, draw and victory.
/// </summary>
public enum CombatResultSprites
{
    DefeatIcon,
    DefeatBanner,
    DrawIcon,
    DrawBanner,
    VictoryIcon,
    VictoryBanner,
    SmallBannerDraw,
    SmallBannerDefeat,
    SmallBannerVictory
}
