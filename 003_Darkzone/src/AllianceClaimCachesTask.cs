/*
 * Claims every cache the current player holds in one request and grants the rewards the server
 * reports for them. OnExecute counts the local caches, clears the list and fires a ClaimCaches
 * event before any reply arrives. CreateNetCommand then sends that count as quantity. Each entry
 * in the reply's data.results names a claimed cache with its id, cache quantity, reward subtype
 * and optional per-cache reward quantity. Rewards are granted entry by entry and collected,
 * together with the claimed ids, into one ClaimCacheResponse event.
 */
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using LitJson;
using MeltaTro.Data;

public class AllianceClaimCachesTask : BaseTask
{
	/// <summary>
	/// Set only in OnExecute, so the quantity sent is 0 unless OnExecute has run before
	/// CreateNetCommand.
	/// </summary>
	private int cachesClaimed = 0;

	public AllianceClaimCachesTask() : base()
	{
	}

	public override bool Validate()
	{
		Player player = Player.GetCurrentPlayer();
		if (player == null || !player.HasAlliance())
			return false;

		return true;
	}

	protected override NetCommand CreateNetCommand()
	{
		HttpPostParamBuilder paramBuilder = new HttpPostParamBuilder();
		paramBuilder.AddParam("quantity", cachesClaimed);
		return new NetCommand(CommandInterface.Player + "claim_caches", paramBuilder.ToString());
	}

	protected override bool OnExecute()
	{
		Player player = Player.GetCurrentPlayer();

		cachesClaimed = player.GetCaches().Count;
		// Because the list is cleared here, the local cache list is already empty when the claim
		// event fires, whatever the server later answers.
		player.GetCaches().Clear();
		
		FireEvent(new AllianceEventArgs(player.NetworkAlliance, AllianceEventType.ClaimCaches));
		return true;
	}

	protected override void OnRequestReceived(NetCommandRequest request)
	{
		Player player = Player.GetCurrentPlayer();
		if (player == null)
			return;

		JsonData jsonData = request.JsonData;
		JsonData dataElement = jsonData["data"];
		if (dataElement != null)
		{
			JsonData resultsElement = dataElement["results"];
			if (resultsElement != null)
			{
				// An empty results list still produces a response event, with no ids and no
				// rewards.
				int resultsCount = resultsElement.Count;
				int[] claimedCacheIds = new int[resultsCount];
				List<Reward> rewards = new List<Reward>(resultsCount);
				for (int i = 0; i < resultsCount; i++)
				{
					JsonData resultElement = resultsElement[i];
					JsonData cacheIdElement = resultElement["cache_id"];
					// A missing cache_id, cache_quantity or subtype aborts the whole response with
					// an exception that includes the entry's JSON. Rewards already granted for
					// earlier entries stay granted.
					if (cacheIdElement != null)
						claimedCacheIds[i] = (int) cacheIdElement;
					else
						throw new System.NullReferenceException("Could not find cache_id for cache [cache=" + resultElement.ToJson() + "]");

					int claimedCacheQuantity = 1;
					JsonData cacheQuantityElement = (JsonData) (int) resultElement["cache_quantity"];
					if (cacheQuantityElement != null)
						claimedCacheQuantity = (int) cacheQuantityElement;
					else
						throw new System.NullReferenceException("Could not find cache_quantity for cache [cache=" + resultElement.ToJson() + "]");

					JsonData subTypeElement = resultElement["subtype"];
					if (subTypeElement != null)
					{
						string subTypeString = (string) subTypeElement;
						RandomRewardMold subtypeMold = MoldManager.Get().GetMold<RandomRewardMold>(subTypeString);
						int rewardAmountPerCache = 1;

						JsonData rewardQuantityElement = resultElement["quantity"];
						// The per-cache reward quantity is optional and defaults to 1.
						if (rewardQuantityElement != null)
							rewardAmountPerCache = (int) rewardQuantityElement;

						// For example, quantity 2 and cache_quantity 3 give 6 calls to AddReward
						// for this entry.
						int rewardTotal = rewardAmountPerCache*claimedCacheQuantity;

						for (int rewardCount = 0; rewardCount < rewardTotal; rewardCount++)
						{
							AddReward(subtypeMold, player, rewards);
						}
					}
					else
						throw new System.NullReferenceException("Could not find subtype for cache [cache=" + resultElement.ToJson() + "]");
				}

				CacheCollectResult result = new CacheCollectResult(claimedCacheIds, rewards);
				FireEvent(new AllianceCacheCollectResultEventArgs(player.NetworkAlliance, AllianceEventType.ClaimCacheResponse, result));
			}
			else
				throw new System.NullReferenceException("No results attached to response [data=" + dataElement.ToJson() + "]"); 
		}
		else
			throw new System.NullReferenceException("No data attached to response");
	}
	
	private void AddReward(RandomRewardMold randomRewardMold, Player player, List<Reward> rewards)
	{
		Reward reward = (Reward) randomRewardMold.reward;
		player.Controller.GrantReward(reward, RewardSource.Cache);
		rewards.Add(reward);
	}

	private void FireEvent(AllianceEventArgs e)
	{
		GameSession session = GameSession.GetCurrentSession();
		if (session != null)
			PlayerEvents.FireAllianceEvent(e);
	}
}
