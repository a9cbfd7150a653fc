using System;

/// <summary>
/// Defines the different banner types (sizes)
/// </summary>
public enum IronSourceBannerSize
{
    /// <summary>
    /// Standard Banner 320x50
    /// </summary>
    BANNER = 1,

    /// <summary>
    /// Large 320x90
    /// Supported on Android Only
    /// </summary>
    LARGE_BANNER = 2,

    /// <summary>
    /// TABLET_BANNER keeps 4 even though it is declared before RECTANGLE_BANNER at 3. The values
    /// are explicit, so their order does not matter. BANNER starts at 1, so 0 names no size.
    /// </summary>
    [Obsolete]
    TABLET_BANNER = 4,

    /// <summary>
    /// Rectangular 300x250
    /// Supported on Android Only
    /// </summary>
    RECTANGLE_BANNER = 3,

    /// <summary>
    /// Adaptive Smart Banner Sized to Fit
    /// The height is determined dynamically on runtime based on the orientation of the device
    /// </summary>
    SMART_BANNER = 5
}
