/*
 * Plays a shard collect effect and spawns a floating message at this object's position that shows
 * the collected amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectableWorldCanvas : MonoBehaviour
{
	public GameObject collectEffectMedium;
	public GameObject collectEffectSmall;
	
	public void SpawnReward(long rewardValue)
	{
		SpawnReward(rewardValue, ResourceAndCollectableRewardEffectType.ShardsSmall);
	}
	
	public void SpawnReward(long rewardValue, ResourceAndCollectableRewardEffectType enumType)
	{
		// Only ShardsSmall and ShardsLarge turn on an effect, and ShardsLarge uses the medium
		// effect object. Any other type spawns the message with no effect.
		if(enumType == ResourceAndCollectableRewardEffectType.ShardsSmall)
		{
			collectEffectSmall.SetActive(true);
		}
		else if(enumType == ResourceAndCollectableRewardEffectType.ShardsLarge)
		{
			collectEffectMedium.SetActive(true);
		}
		
		WorldUIController worldUIController = UIController.GetUIController().worldUIController;
		
		// The message prefab comes from the world UI controller and is moved to this canvas's
		// world position.
		GameObject collectedResourceMessage = Instantiate(worldUIController.resourceCollectMessagePrefab);
		collectedResourceMessage.transform.position = transform.position;
		CollectResourceMessage collectResourceMessage = collectedResourceMessage.GetComponent<CollectResourceMessage>();
		collectResourceMessage.Animate("~currency1", rewardValue);
	}
}
