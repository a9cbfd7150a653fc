/*
 * Two kinds of periodic reward: Regular (0) and Epic (1).
 */
namespace MeltaTro.Data
{
    public enum PeriodRewardType
    {
        Regular,
        Epic
    }
}
