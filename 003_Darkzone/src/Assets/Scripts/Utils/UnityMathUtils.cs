using UnityEngine;

namespace Assets.Scripts.Utils
{
    /// <summary>
    /// Tests of a position moving along a straight line.
    /// </summary>
    public static class UnityMathUtils
    {
        /// <summary>
        /// True once position has passed end, going from start towards end.
        /// </summary>
        public static bool IsBeyondEnd(Vector3 start, Vector3 end, Vector3 position)
        {
            Vector3 past = position - end;
            Vector3 direction = end - start;
            return past.x * direction.x + past.y * direction.y + past.z * direction.z > 0;
        }

        public static bool IsInRadius(Vector3 position, Vector3 center, float radius)
        {
            return (position - center).sqrMagnitude <= radius * radius;
        }
    }
}
