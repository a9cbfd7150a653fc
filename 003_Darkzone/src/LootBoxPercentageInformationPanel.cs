/*
 * Fills a window with the possible rewards of a loot box's mold. Init clears the previous rows and
 * sets the title, then for each random reward gathers its currencies, items, caches and units and
 * gives each entry a row through AddRewardElement, which adds the chance as a rounded percentage
 * except on caches.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists what a loot box or bundle may give and the chance of each reward.
/// </summary>
public class LootBoxPercentageInformationPanel : WindowPanel
{
    public Text titleText;
    public GameObject contentsList;
    public GameObject rewardElementComponent;
    public Button closeButton;

    /// <summary>
    /// Rows made by AddRewardElement, kept so that the next Init can pass them to
    /// ClearGameObjectList before a new mold is shown.
    /// </summary>
    private List<GameObject> rewardElements = new List<GameObject>();

    /// <summary>
    /// The listener is added on each enable and removed on each disable, so the close button holds
    /// it only while the panel is active.
    /// </summary>
    public void OnEnable()
    {
        closeButton.onClick.AddListener(OnCloseClick);
    }

    public void OnDisable()
    {
        closeButton.onClick.RemoveListener(OnCloseClick);
    }

    public void Init(ItemMold mold)
    {
        UnityUtils.ClearGameObjectList(rewardElements);
        if (mold == null)
        {
            // A null mold ends with no rows, and the title of the previous mold stays as it was.
            return;
        }

        titleText.text = LanguageContext.GetServerLanguageEntry(mold.name);
        for (int i = 0; mold.contains_random != null && i < mold.contains_random.Length; i++)
        {
            RandomReward randomReward = (RandomReward)mold.contains_random[i];
            Reward reward = randomReward.Reward;
            if (reward == null)
            {
                continue;
            }

            // Every entry of one reward gets that reward's whole chance: a reward of two
            // currencies at 0.25 gives two rows, each with 0.25.
            List<GameData> rewardData = new List<GameData>();
            rewardData.AddRange(reward.GetCurrencies());
            rewardData.AddRange(reward.GetItems());
            rewardData.AddRange(reward.GetCaches());
            rewardData.AddRange(reward.GetUnits());
            for (int j = 0; j < rewardData.Count; j++)
            {
                AddRewardElement(rewardData[j], randomReward.Chance);
            }
        }
    }

    private void AddRewardElement(GameData gameData, double chance)
    {
        GameObject element = UnityUtils.Instantiate2D(rewardElementComponent, contentsList, Vector3.one);
        RewardItemPanel rewardItemPanel = element.GetComponent<RewardItemPanel>();
        rewardItemPanel.Init(gameData, false, chance);
        // The chance is a fraction, 0.125 shows as 13%.
        if (!(gameData is Cache))
        {
            rewardItemPanel.rewardText.text += " (" + Mathf.RoundToInt((float)chance * 100) + "%)";
        }
        rewardElements.Add(element);
    }

    private void OnCloseClick()
    {
        ActivityManager.Back();
    }

    public override bool BlockInput()
    {
        return true;
    }
}
