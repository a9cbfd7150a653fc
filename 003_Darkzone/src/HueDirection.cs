/*
 * Hue step directions: Up is 0 and Down is 1.
 */
using UnityEngine;

public enum HueDirection
{
    Up,
    Down
}
