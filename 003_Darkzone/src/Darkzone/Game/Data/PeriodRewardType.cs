/*
 * Distinguishes regular and epic period rewards; Regular is 0, Epic is 1.
 */
namespace Darkzone.Game.Data
{
	public enum PeriodRewardType
	{
		Regular,
		Epic
	} 
}
