/// <summary>
/// Specifies where to dock the banner vertically on the device screen
/// </summary>
public enum IronSourceBannerPosition
{
    /// <summary>
    /// Banner will be docked at the top of the screen
    /// </summary>
    TOP = 1,

    /// <summary>
    /// Banner will be docked at the bottom of the screen
    /// </summary>
    BOTTOM = 2,
}
