/*
 * Bit flags that combine with the | operator. CheckObjectivesLevel is CheckObjectives (1) plus
 * CompareObjectiveLevel (4), which gives 5.
 */
using UnityEngine;

namespace SocialHandling
{
    public enum AchievementSetFlag : byte
    {
        NoFlags = 0,
        CheckObjectives = 1 << 0,
        CheckCounters   = 1 << 1,
        CompareObjectiveLevel = 1 << 2,
        CheckObjectivesLevel = CheckObjectives | CompareObjectiveLevel
    }
}
