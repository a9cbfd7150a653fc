/*
 * A timer that can be boosted by seconds, completed, checked against server time, or sent for
 * alliance help.
 */
namespace BelsaNex.ClientFramework.Time
{
    public interface ITimer
    {
		long GetCompletionTime();

		void Boost(long seconds);

		void Complete();

		void CheckComplete(long serverTimeSeconds);

		void RequestAllianceHelp();

		bool IsBoostingAllowed();

		bool IsAllianceHelpAllowed();
        
		bool IsCompleted();
    }
}
