/*
 * Shows the outcome of a drone mission. On success it builds one reward from the mission's reward
 * container, grants it to the current player, then spawns one prefab entry for each currency, item
 * and unit under the reward panel. On failure it only swaps which panel is visible. GetRewards
 * turns the container's premium currency amount and each entry's random-reward subtype into cloned
 * molds with quantities. The cast result feeds both the grant call and the display. Closing goes
 * back through the activity manager, and the window blocks input and asks for a dark blur.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Activity;

public class DroneMissionResultPanel : WindowPanel
{
    /// <summary>
    /// The two result panels are toggled against each other, so exactly one is active after
    /// InitSuccess or InitFailure.
    /// </summary>
    public GameObject missionSuccessPanel;
    public GameObject missionFailurePanel;

    /// <summary>
    /// Parent for every spawned reward entry; entries are added in currency, item, unit order.
    /// </summary>
    public RectTransform rewardPanel;
    // prefab
    public GameObject rewardComponent;

    public void InitSuccess(DroneMissionRewardContainer reward)
    {
        missionSuccessPanel.SetActive(true);
        missionFailurePanel.SetActive(false);

        // The reward is built once, and the same object is both granted and displayed, so the list
        // shown matches what was granted.
        MeltaTro.Data.Reward rewardMold = GetRewards(reward);

        // The grant happens before any entry is drawn, so if it throws, no entries appear.
        Player.GetCurrentPlayer().Controller.GrantReward(rewardMold, RewardSource.Drone, 1);

        PopulateRewardPanel(rewardMold);
    }

    public void InitFailure()
    {
        missionSuccessPanel.SetActive(false);
        missionFailurePanel.SetActive(true);
    }

    private void PopulateRewardPanel(Reward reward)
    {
        List<Currency> currencies = reward.GetCurrencies();
        List<Item> items = reward.GetItems();
        List<Unit> units = reward.GetUnits();

        foreach(Currency currency in currencies)
        {
            DisplayCurrencyReward(currency);
        }

        foreach (Item item in items)
        {
            DisplayItemReward(item);
        }

        foreach(Unit unit in units)
        {
            DisplayUnitReward(unit);
        }

    }

    /// <summary>
    /// Flattens the container into one mold without merging: two entries that give the same
    /// currency subtype yield two currency molds and so two display entries.
    /// </summary>
    private Reward GetRewards(DroneMissionRewardContainer reward)
    {
        RewardMold rewards = new RewardMold();

        List<CurrencyMold> currencyMolds = new List<CurrencyMold>();
        List<UnitMold> unitMolds = new List<UnitMold>();
        List<ItemMold> itemMolds = new List<ItemMold>();

        // Only a positive premium amount adds a mold, and when present it is always the first
        // currency; zero leaves it out.
        if (reward.GetPremiumCurrencyValue() > 0)
        {
            CurrencyMold premiumCurrencyMold = MakeCurrencyMold(EnumUtils.GetCurrencyKey(Currency.PremiumCurrency), reward.GetPremiumCurrencyValue());
            currencyMolds.Add(premiumCurrencyMold);
        }

        foreach (DroneMissionReward droneMissionReward in reward.GetRewards())
        {
            // Each entry's subtype selects a random reward; when Create returns null the entry is
            // skipped rather than failing the whole reward.
            RandomReward randomReward = RandomReward.Create(droneMissionReward.subtype);
            if (randomReward == null)
            {
                continue;
            }
            Reward rewardMold = randomReward.Reward;

            List<MeltaTro.Data.Currency> currencies = rewardMold.GetCurrencies();
            // Null or empty lists are skipped per category, so an entry may contribute only some
            // of the three kinds.
            if (currencies != null && currencies.Count > 0)
            {
                foreach (Currency currency in currencies)
                {
                    CurrencyMold currencyMold = MakeCurrencyMold(currency.Subtype, currency.Quantity);
                    currencyMolds.Add(currencyMold);
                }
            }

            List<Item> items = rewardMold.GetItems();
            if (items != null && items.Count > 0)
            {
                foreach (Item item in items)
                {
                    ItemMold itemMold = MakeItemMold(item.Subtype, item.Quantity);
                    itemMolds.Add(itemMold);
                }
            }

            List<Unit> units = rewardMold.GetUnits();
            if (units != null && units.Count > 0)
            {
                foreach (Unit unit in units)
                {
                    UnitMold unitMold = MakeUnitMold(unit.Subtype, unit.Quantity);
                    unitMolds.Add(unitMold);
                }
            }

        }

        // The arrays are assigned even when empty.
        rewards.currencies = currencyMolds.ToArray();
        rewards.items = itemMolds.ToArray();
        rewards.units = unitMolds.ToArray();

        return (Reward)rewards;
    }

    /// <summary>
    /// The three Make methods share one pattern: they take the copy that CloneMold returns for the
    /// subtype and set its quantity to the rewarded amount.
    /// </summary>
    private UnitMold MakeUnitMold(string subtype, long quantity)
    {
        UnitMold unitMold = MoldManager.Get().CloneMold<UnitMold>(subtype);
        unitMold.quantity = quantity;

        return unitMold;
    }

    private CurrencyMold MakeCurrencyMold(string subtype, long quantity)
    {
        CurrencyMold currencyMold = MoldManager.Get().CloneMold<CurrencyMold>(subtype);
        currencyMold.quantity = quantity;

        return currencyMold;
    }

    private ItemMold MakeItemMold(string subtype, int quantity)
    {
        ItemMold itemMold = MoldManager.Get().CloneMold<ItemMold>(subtype);
        itemMold.quantity = quantity;

        return itemMold;
    }

    private RewardItemPanel InstantiateRewardComponent()
    {
        // SetParent keeps the world position by default, which can alter the local scale under a
        // scaled canvas, so the scale is reset to one afterwards.
        GameObject newRewardComponent = Instantiate(rewardComponent);
        newRewardComponent.transform.SetParent(rewardPanel);
        newRewardComponent.transform.localScale = Vector3.one;

        // The prefab must carry a RewardItemPanel, because GetComponent otherwise returns null and
        // the Init calls that follow fail.
        return newRewardComponent.GetComponent<RewardItemPanel>();
    }
    
    private void DisplayItemReward(MeltaTro.Data.Item item)
    {
        RewardItemPanel itemComponent = InstantiateRewardComponent();
        itemComponent.Init(item);
    }

    private void DisplayUnitReward(MeltaTro.Data.Unit unit)
    {
        RewardItemPanel itemComponent = InstantiateRewardComponent();
        itemComponent.Init(unit);
    }

    private void DisplayCurrencyReward(Currency currency)
    {
        RewardItemPanel itemComponent = InstantiateRewardComponent();
        // Currencies pass an extra true flag to Init that items and units do not.
        itemComponent.Init(currency, true);
    }

    public void CloseOnClick()
    {
        ActivityManager.Back();
    }

    /// <summary>
    /// Keeps input from reaching whatever lies behind this window.
    /// </summary>
    public override bool BlockInput()
    {
        return true;
    }

    public override bool DarkBlur()
    {
        return true;
    }
}
