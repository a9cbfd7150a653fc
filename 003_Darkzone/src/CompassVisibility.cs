/*
 * Compass visibility cycle: Hidden 0, FadeIn 1, Visible 2 and FadeOut 3.
 */
using UnityEngine;

public enum CompassVisibility
{
    Hidden,
    FadeIn,
    Visible,
    FadeOut
}
