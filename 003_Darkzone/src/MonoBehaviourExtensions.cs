/*
 * Detects destroyed behaviours: Unity's overloaded equality reports destroyed objects as null.
 */
using UnityEngine;

public static class MonoBehaviourExtensions
{
    public static bool IsDestroyed(this MonoBehaviour behaviour)
    {
        return behaviour == null || behaviour.Equals(null);
    }
}
