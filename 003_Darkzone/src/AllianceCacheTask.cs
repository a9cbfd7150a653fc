/*
 * Sends a claim or dismiss request for a single alliance cache and reports the outcome through
 * alliance events. Validate requires a current player in an alliance, a non-null cache and a
 * defined task type. OnExecute then fires a CacheClaim or CacheDismissed event straight away,
 * without waiting for the server. The request carries only the cache id, and the endpoint suffix
 * comes from the task type. Only claim responses are processed: the server names a reward subtype
 * and a per-cache quantity, and the task grants that many rewards for each unit of the cache
 * before firing a ClaimCacheResponse event.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using LitJson;
using MeltaTro.Data;

public class AllianceCacheTask : BaseTask
{
    public enum CacheTaskType
    {
        Claim = 0,
        Dismiss = 1,
    }

    /// <summary>
    /// Sent to the server as cache_id. It is kept apart from m_Cache, which supplies the quantity
    /// and the object carried in events.
    /// </summary>
    private readonly int m_CacheId;
    private readonly CacheTaskType m_TaskType;
    private readonly Cache m_Cache;

    /// <summary>
    /// Claim or Dismiss a cache.
    /// </summary>
    /// <param name="cacheId">Id of the cache we want to claim.</param>
    /// <param name="taskType">Choose a AllianceCacheTask.CacheTaskType</param>
    public AllianceCacheTask(Cache cache, int cacheId, CacheTaskType taskType)
    {
        m_Cache = cache;
        m_CacheId = cacheId;
        m_TaskType = taskType;
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null || !player.HasAlliance())
            return false;

        if (m_Cache == null)
            return false;

        if (!ValidateTaskType(m_TaskType))
            return false;
        
        return true;
    }

    private bool ValidateTaskType(CacheTaskType eventType)
    {
        // Rejects values cast from integers outside the enum, for example (CacheTaskType)5, which
        // GetCommand and GetEventType would otherwise treat as Dismiss.
        if(!Enum.IsDefined(typeof(CacheTaskType), eventType))
            return false;
        
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder paramBuilder = new HttpPostParamBuilder();
        paramBuilder.AddParam("cache_id", m_CacheId);
        return new NetCommand(CommandInterface.Cache + GetCommand(), paramBuilder.ToString());
    }

    private string GetCommand()
    {
        // Any value other than Claim falls to the default, so a Dismiss task posts to the cache
        // interface plus "dismiss".
        switch (m_TaskType)
        {
            case CacheTaskType.Claim:
                return "claim";
            default:
                return "dismiss";
        }
    }

    private AllianceEventType GetEventType()
    {
        switch (m_TaskType)
        {
            case CacheTaskType.Claim:
                return AllianceEventType.CacheClaim;
            default:
                return AllianceEventType.CacheDismissed;
        }
    }

    protected override bool OnExecute()
    {
        Player player = Player.GetCurrentPlayer();
        FireEvent(new AllianceCacheEventArgs(player.NetworkAlliance, GetEventType(), m_Cache));
        return true;
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
            return;

        // Dismiss responses get no local follow-up here; nothing is granted or fired for them.
        if (m_TaskType == CacheTaskType.Claim)
        {
            JsonData jsonData = request.JsonData;
            JsonData dataElement = jsonData.Get("data");
            if (dataElement != null)
            {
                string subTypeString = (string) dataElement["subtype"];
                RandomRewardMold subtypeMold = MoldManager.Get().GetMold<RandomRewardMold>(subTypeString);
                int amountPerCache = (int) dataElement["quantity"];
                // Total rewards scale with the cache's quantity: 3 per cache and a cache quantity
                // of 2 give 6 grants in the loop below.
                int rewardAmount = amountPerCache*m_Cache.Quantity;
                int[] cacheIds = new int[] {m_CacheId};
                List<Reward> rewards = new List<Reward>(rewardAmount);
                for (int i = 0; i < rewardAmount; i++)
                {
                    // Each pass reads the mold's reward again, grants it to the player with the
                    // Cache source and records it for the result event.
                    Reward reward = (Reward) subtypeMold.reward;
                    player.Controller.GrantReward(reward, RewardSource.Cache);
                    rewards.Add(reward);
                }

                CacheCollectResult result = new CacheCollectResult(cacheIds, rewards);
                FireEvent(new AllianceCacheCollectResultEventArgs(player.NetworkAlliance,
                    AllianceEventType.ClaimCacheResponse, result));
            }
            else
            {
                LogUtils.LogWarning("No data attached to response");
            }
        }
    }

    private void FireEvent(AllianceEventArgs e)
    {
        // Events are dropped silently when no game session is active.
        GameSession session = GameSession.GetCurrentSession();
        if (session != null)
            PlayerEvents.FireAllianceEvent(e);
    }
}
