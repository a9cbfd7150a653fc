/*
 * Grants the daily login reward locally and sends the collect_daily command; Validate only needs a
 * player whose CanCollectDailyReward is true. CollectDailyReward chooses between the normal and
 * the double reward. For the normal one it also awards consecutive-day VIP points and advances the
 * related counters.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientFramework.Net.Common;

public class CollectDailyRewardTask : BaseTask
{
	public CollectDailyRewardTask()
	{
	}

	protected override bool OnExecute()
	{
        return CollectDailyReward();
	}

    private bool CollectDailyReward()
    {
        Player player = Player.GetCurrentPlayer();
        // LastDailyDouble is true when the last collection was at or after yesterday's midnight.
        // That case grants the double reward and leaves VIP points, counters and
        // LastDailyRewardTime unchanged.
        player.LastDailyDouble = player.LastDailyRewardTime >= CommonTimeUtils.GetMidnightYesterday();

        Reward reward = null;
        if ( !player.LastDailyDouble )
        {
            reward = player.GetDailyReward();
            Counter consecutiveVipDailyCounter = player.GetCounter( Counter.ConsecutiveVIPPoints );
            long twoMidnightsAgo = CommonTimeUtils.GetTwoMidnightsAgo();
            // The streak resets to 0 when the last collection predates two midnights ago. For
            // example, base 10, bonus 5, streak 3 and cap 30 give 10 + 3*5 = 25 points, and the
            // streak counter becomes 4.
            long yesterdayDailies = (player.LastDailyRewardTime < twoMidnightsAgo ? 0 : consecutiveVipDailyCounter.Quantity);

            long consecutiveDailyPoints = VipUtils.GetDailyVipPointsBase() + yesterdayDailies * VipUtils.GetDailyVipPointsBonus();
            int cap = VipUtils.GetDailyVipPointsCap();
            if ( consecutiveDailyPoints > cap )
            {
                consecutiveDailyPoints = cap;
            }

            player.AddVipPoints( consecutiveDailyPoints );
            consecutiveVipDailyCounter.Quantity = yesterdayDailies + 1;

            Counter dailiesCounter = player.GetCounter( Counter.Dailies );
            ++dailiesCounter;

            player.LastDailyRewardTime = TimerManager.GetServerTimeSeconds();
        }
        else
        {
            reward = player.GetDoubleDailyReward();
        }

        bool result = ( reward != null );
        if ( result )
        {
            player.Controller.GrantReward( reward, RewardSource.DailyReward, 1 );
        }

        return result;
    }

	protected override NetCommand CreateNetCommand()
	{
		var command = new NetCommand(CommandInterface.Player + "collect_daily");
		return command;
	}

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if ( player == null )
        {
            return false;
        }
        if ( !player.CanCollectDailyReward() )
        {
            return false;
        }
        return true;
    }
}
