/*
 * Fills one reward card for an event tier: it sets the header text and tier icon, then creates one
 * rewardObject instance under rewardPanel for each item, each currency and each cache in the
 * reward, in that order. SetChallenge and SetChallengeFlash differ only in the tier number used
 * for the header and icon. The panel keeps no list of what it creates, so a repeated call adds
 * rows to those already under rewardPanel.
 */
using System.Collections.Generic;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class EventRewardPanel : MonoBehaviour
{
	[Translate("Reward")] public const string rewardText = "reward_text";

	public Image iconSprite;
	public Text headerText;
	public Transform rewardPanel;
	public GameObject rewardObject;

	/// <summary>
	/// rewardTier is used directly, both as the RewardTiers enum value and as the sprite index.
	/// </summary>
	public void SetChallenge(int rewardTier, Reward rewardObj)
	{
		ChallengeDescriptions.RewardTiers rewardChallenge = (ChallengeDescriptions.RewardTiers)rewardTier;
		headerText.text = ChallengeDescriptions.Instance.GetRewardType(rewardChallenge);
		iconSprite.sprite = ResourceManager.GetEventSpriteResource(rewardTier);

		HandleDisplayingReward(rewardObj);
	}

	public void SetChallengeFlash(int rewardTier, Reward rewardObj)
	{
		// The cast binds before the addition, so the enum's underlying value is rewardTier + 1.
		// For example, tier 2 shows header 3 and sprite 3.
		ChallengeDescriptions.RewardTiers rewardChallenge = (ChallengeDescriptions.RewardTiers)rewardTier + 1;	// offset, because the bonus header names doesn't match the tier number
		headerText.text = ChallengeDescriptions.Instance.GetRewardType(rewardChallenge);
		iconSprite.sprite = ResourceManager.GetEventSpriteResource(rewardTier + 1);

		HandleDisplayingReward(rewardObj);
	}

	/// <summary>
	/// Each reward list is skipped when null. Each entry gets its own prefab instance, configured
	/// through ComponentPanelEventReward's overload for that type.
	/// </summary>
	void HandleDisplayingReward(Reward rewardObj)
	{
		List<Item> rewardItems = rewardObj.GetItems();
		if (rewardItems != null)
		{
			int itemCount = rewardItems.Count;
			for (int i = 0; i < itemCount; i++)
			{
				GameObject item = UnityUtils.Instantiate2D(rewardObject, rewardPanel.gameObject);
				ComponentPanelEventReward itemReward = item.GetComponent<ComponentPanelEventReward>();
				itemReward.SetChallengeRewardComponentPanel(rewardItems[i]);
			}
		}

		List<Currency> rewardCurrencies = rewardObj.GetCurrencies();
		if (rewardCurrencies != null)
		{
			int currencyCount = rewardCurrencies.Count;
			for (int i = 0; i < currencyCount; i++)
			{
				GameObject currency = UnityUtils.Instantiate2D(rewardObject, rewardPanel.gameObject);
				ComponentPanelEventReward currencyReward = currency.GetComponent<ComponentPanelEventReward>();
				currencyReward.SetChallengeRewardComponentPanel(rewardCurrencies[i]);
			}
		}

		List<Cache> rewardCaches = rewardObj.GetCaches();
		if (rewardCaches != null)
		{
			int cacheCount = rewardCaches.Count;
			for (int i = 0; i < cacheCount; i++)
			{
				GameObject cache = UnityUtils.Instantiate2D(rewardObject, rewardPanel.gameObject);
				ComponentPanelEventReward cacheReward = cache.GetComponent<ComponentPanelEventReward>();
				cacheReward.SetChallengeRewardComponentPanel(rewardCaches[i]);
			}
		}
	}
}
