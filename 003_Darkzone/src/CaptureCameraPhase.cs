/*
 * Holds one camera phase: a direction vector paired with how long it lasts.
 */
using System;
using UnityEngine;

[Serializable]
public class CaptureCameraPhase {
    public Vector3 direction;
    public float duration;
    public CaptureCameraPhase(Vector3 direction, float duration) {
        this.direction = direction;
        this.duration = duration;
    }
}
