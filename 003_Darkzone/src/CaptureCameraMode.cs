/*
 * Camera capture modes: Random 0, Fixed 1, Controlled 2 and None 3, so the default value is
 * Random, not None.
 */
using UnityEngine;

public enum CaptureCameraMode : int {
    Random,
    Fixed,
    Controlled,
    None
}
