/*
 * Applies a reward pushed by the server. It grants the reward through the player's controller,
 * queues a reward toast, and raises a player reward event, with the toast and the event both
 * carrying the event's reward source. A missing event or reward is logged as a warning and
 * skipped.
 */
using BelsaNex.ClientUnity.Net;
using BelsaNex.ClientUnity.Net.Notifications;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Net.Event;

public class PlayerRewardEventProcessor : INetEventProcessor
{

    public void HandleEvent(object sender, AbstractNetworkEvent networkEvent)
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }

        NetworkPlayerRewardEvent rewardEvent = networkEvent as NetworkPlayerRewardEvent;
        if (rewardEvent == null)
        {
            LogUtils.LogWarning("Reward event processor triggered, but no reward event.");
            return;
        }

        Reward reward = rewardEvent.reward;

        if (reward == null)
        {
            LogUtils.LogWarning("Reward event processor triggered, but no reward.");
            return;
        }
        // We don't care about the resultant resource object
        player.Controller.GrantReward(reward, RewardSource.Unknown, 1);

        UIController.GetUIController().playerRewardToastController.AddToast(new PlayerRewardToast(reward, rewardEvent.rewardSource));

        PlayerEvents.FirePlayerRewardEvent(new PlayerRewardEventArgs(reward, rewardEvent.rewardSource));
    }
}
