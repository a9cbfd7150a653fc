/*
 * Supplies a name and a description for a given timer's action.
 */
namespace BelsaNex.ClientFramework.Time
{
	public interface ITimerDescription
	{
		string GetTimerActionName(ITimer timer);

		string GetTimerActionDescription(ITimer timer);
	}
}
