using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Net.Event;
using LitJson;
using MeltaTro.Data;

/// <summary>
/// A reward the server grants the player ("player_reward"), with the code of its source.
/// </summary>
public class NetworkPlayerRewardEvent : AbstractNetworkEvent
{
    public Reward reward;
    public RewardSource rewardSource;

    protected override void ParseData(MoldManager moldManager, string key, JsonData value)
    {
        switch (key)
        {
            case "reward":
                this.reward = (Reward)value.ParseBaseObject<RewardMold>(moldManager);
                break;
            case "source":
                this.rewardSource = Reward.GetRewardSource(value.GetInt());
                break;
        }
    }
}
