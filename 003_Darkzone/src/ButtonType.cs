using UnityEngine;

/// <summary>
/// Implicit values in declaration order with PrimaryActive at 0, so a default ButtonType is
/// PrimaryActive.
/// </summary>
public enum ButtonType
{
    PrimaryActive,
    PrimaryActiveSmall,
    SecondaryActive,
    SecondaryActiveSmall,
    GreenActive,
    GreenActiveSmall,
    Disabled,
    DisabledSmall,
    DisabledActive,
    DisabledActiveSmall,
    GreenGlow,
    BlueGlow,
    BlueHelpButton,
    StraightEdgeActive,
    StraightEdgeDisabled
}
