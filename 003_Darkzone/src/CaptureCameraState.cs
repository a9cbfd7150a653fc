/*
 * Two capture camera states; Idle is 0 and so is the default, and Capturing is 1.
 */
using UnityEngine;

public enum CaptureCameraState : int {
    Idle,
    Capturing
}
