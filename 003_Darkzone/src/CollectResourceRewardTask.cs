/*
 * Collects a city's resource reward from the server. Validate needs a current player who is
 * allowed to collect resource rewards. The net command posts the city's unique id and the reward
 * subtype to the city collect_resource command. When the request comes back, the reward is granted
 * to the player, the first currency's quantity goes to analytics, and ResourceRewardEvent is
 * raised through the message queue. OnExecute does no local work and simply reports success.
 */
using System;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Analytics;
using MeltaTro.Data;

public class CollectResourceRewardTask : BaseTask
{
    private readonly ResourceReward resourceReward;
    private readonly City city;

    public CollectResourceRewardTask(ResourceReward resourceReward, City city)
    {
        this.resourceReward = resourceReward;
        this.city = city;
    }
    
    protected override bool OnExecute()
    {
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder paramBuilder = new HttpPostParamBuilder();
        
        paramBuilder.AddParam("city_uid", city.UniqueIdObject.GetUniqueId());
        paramBuilder.AddParam("resource_reward_subtype", resourceReward.Subtype);

        return new NetCommand(CommandInterface.City + "collect_resource", paramBuilder.ToString())
        {
            RecoverableSyncError = true
        };
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if(player == null) return false;

        if(!player.CanCollectResourceRewards()) return false;

        return true;
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        Player player = Player.GetCurrentPlayer();
        if(player == null) return;
        
        Reward reward = resourceReward.Reward.GetInstance();
        player.Controller.GrantReward(reward, RewardSource.ResourceReward);
        
        // The analytics amount comes only from the first currency entry of the granted reward.
        long amount = reward.GetCurrencies()[0].Quantity;
        AnalyticsEventsManager.Get().SendShardCollect(amount);
        
        MessageQueue.Invoke(ResourceRewardEvent, resourceReward);
    }

    public event EventHandler ResourceRewardEvent;
}
