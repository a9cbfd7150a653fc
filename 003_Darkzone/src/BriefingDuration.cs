/*
 * Three int-backed briefing lengths: short 0, medium 1 and long 2.
 */
using UnityEngine;

public enum BriefingDuration : int {
    BriefingShort,
    BriefingMedium,
    BriefingLong,
}
