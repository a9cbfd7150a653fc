/*
 * Shows the rewards from collecting an alliance cache in a modal. Init shows a loading swirl and
 * starts a timeout that backs out of the activity if SetRewards has not arrived within
 * failedLoadTimeout seconds. SetRewards gathers the items and currencies of every reward, merges
 * entries that share a subtype, and spawns one entry per merged result. Entries go in a single
 * row, or in a grid when the total is above numberOfEntriesBeforeGrid. Spawned entries are
 * destroyed on Init and on disable.
 */
using BelsaNex.ClientUnity.Data;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Activity;

public class AllianceCacheRewardsPanel : WindowPanel
{
    public Button okayButton;

    public GameObject itemRowPanel;

    public GameObject itemGridPanel;
    public GameObject itemGridRootPanel;

    /// <summary>
    /// With a value of 4, five or more entries use the grid and four or fewer use the row.
    /// </summary>
    public int numberOfEntriesBeforeGrid;

    public GameObject entryPrefab;

    public GameObject loadingSwirl;
    public GameObject mainPanel;

    /// <summary>
    /// Read by LoadingStateAbort so that a timeout firing after the rewards have arrived does
    /// nothing.
    /// </summary>
    private bool isLoading;

    private List<GameObject> spawnedObjects = new List<GameObject>();

    //If the server hasn't returned a response in a certain amount of time, return
    public float failedLoadTimeout = 5f;

    public void Awake()
    {
        // Wired once in Awake, so the listener lasts for the object's lifetime.
        okayButton.onClick.AddListener(OnOkay);
    }

    public void Init()
    {
        TogglePanels(true);

        // Cancels a timeout still pending from an earlier Init, so only one abort is scheduled.
        if (IsInvoking("LoadingStateAbort"))
        {
            CancelInvoke("LoadingStateAbort");
        }
        Invoke("LoadingStateAbort", failedLoadTimeout);
        UnityUtils.ClearGameObjectList(spawnedObjects);
    }

    private void TogglePanels(bool isLoading)
    {
        this.isLoading = isLoading;
        loadingSwirl.SetActive(isLoading);
        mainPanel.SetActive(!isLoading);
    }

    private void LoadingStateAbort()
    {
        if (isLoading)
        {
            ActivityManager.Back(false);
        }       
    }

    public void SetRewards (CacheCollectResult result)
    {
        TogglePanels(false);
        
        List<Reward> rewards = result.rewards;
        List<Currency> currencies = new List<Currency> ();
        List<Item> items = new List<Item> ();
        
        for (int i = 0; i < rewards.Count; i++)
        {
            Reward reward = rewards[i];
            items.AddRange (reward.GetItems ());
            currencies.AddRange (reward.GetCurrencies ());
        }
        items = FlattenItemList (items);
        currencies = FlattenCurrencyList (currencies);

        // Both lists use the same combined total, so items and currencies always land under the
        // same parent.
        int rewardsCount = items.Count + currencies.Count;

        CreateItemList (items, rewardsCount);
        CreateCurrencyList (currencies, rewardsCount);
    }

    /// <summary>
    /// The first pass looks for two distinct entries with the same subtype; if there are none, the
    /// input list is returned unchanged. Otherwise the first entry of each subtype is kept and
    /// later quantities are added to it in place, so A×2, B×1, A×3 becomes A×5, B×1, and that first
    /// Item object is modified.
    /// </summary>
    private List<Item> FlattenItemList (List<Item> items)
    {
        bool needsFlattening = false;
        for (int i = 0; i < items.Count; i++)
        {
            Item currentItem = items[i];
            Item duplicateItem = items.Find (item =>
            {
                return item != currentItem && item.Subtype.Equals (currentItem.Subtype);
            });
            if (duplicateItem != null)
            {
                needsFlattening = true;
                break;
            }
        }

        if (!needsFlattening)
        {
            return items;
        }

        List<Item> returnedItems = new List<Item> ();
        for (int i = 0; i < items.Count; i ++)
        {
            Item item = items[i];
            var returnItem = returnedItems.Get (item.Subtype);
            if (returnItem == null)
            {
                returnedItems.Add (item);
            }
            else
            {
                returnItem.Quantity += item.Quantity;
            }
        }

        return returnedItems;
    }

    /// <summary>
    /// Works like FlattenItemList, but merges quantities through the currency's Add.
    /// </summary>
    private List<Currency> FlattenCurrencyList (List<Currency> currencies)
    {
        bool needsFlattening = false;
        for (int i = 0; i < currencies.Count; i++)
        {
            Currency currentCurrency = currencies[i];
            Currency duplicateItem = currencies.Find (currency =>
            {
                return currency != currentCurrency && currency.Subtype.Equals (currentCurrency.Subtype);
            });
            if (duplicateItem != null)
            {
                needsFlattening = true;
                break;
            }
        }

        if (!needsFlattening)
        {
            return currencies;
        }

        List<Currency> returnedCurrencies = new List<Currency> ();
        for (int i = 0; i < currencies.Count; i++)
        {
            Currency currency = currencies[i];
            var returnCurrency = returnedCurrencies.Get (currency.Subtype);
            if (returnCurrency == null)
            {
                returnedCurrencies.Add (currency);
            }
            else
            {
                returnCurrency.Add (currency.Quantity);
            }
        }

        return returnedCurrencies;
    }

    /// <summary>
    /// Picks the row or the grid as the parent and switches the visible panel to match before
    /// spawning entries.
    /// </summary>
    private void CreateItemList(List<Item> items, int totalCount)
    {
        GameObject parentPanel = itemRowPanel;
        if (totalCount > numberOfEntriesBeforeGrid)
        {
            SetDisplayPanels (true);
            parentPanel = itemGridPanel;
        }
        else
        {
            SetDisplayPanels (false);
        }
        for (int i = 0; i < items.Count; i++)
        {
            Item item = items[i];
            AddItemEntry (item, parentPanel);
        }
    }

    private void CreateCurrencyList(List<Currency> currencies, int totalCount)
    {
        GameObject parentPanel = itemRowPanel;
        if (totalCount > numberOfEntriesBeforeGrid)
        {
            SetDisplayPanels (true);
            parentPanel = itemGridPanel;
        }
        else
        {
            SetDisplayPanels (false);
        }
        for (int i = 0; i < currencies.Count; i++)
        {
            Currency currency = currencies[i];
            AddCurrencyEntry (currency, parentPanel);
        }
    }

    private void AddItemEntry (Item item, GameObject destinationPanel)
    {
        GameObject entry = UnityUtils.Instantiate (entryPrefab, destinationPanel);
        spawnedObjects.Add (entry);
        RewardItemPanel rewardPanel = entry.GetComponent<RewardItemPanel> ();
        rewardPanel.Init (item);
    }

    private void AddCurrencyEntry (Currency currency, GameObject destinationPanel)
    {
        GameObject entry = UnityUtils.Instantiate (entryPrefab, destinationPanel);
        spawnedObjects.Add (entry);
        RewardItemPanel rewardPanel = entry.GetComponent<RewardItemPanel>();
        rewardPanel.Init (currency);
    }

    /// <summary>
    /// The row and the grid root are never shown together.
    /// </summary>
    private void SetDisplayPanels(bool useGrid)
    {
        itemRowPanel.SetActive (!useGrid);
        itemGridRootPanel.SetActive (useGrid);
    }

    public void OnDisable ()
    {
        UnityUtils.ClearGameObjectList (spawnedObjects);
    }

    private void OnOkay ()
    {
        ActivityManager.Back(false);
    }

    public override bool BlockInput ()
    {
        return true;
    }

    public override bool PreventManualClose()
    {
        return false;
    }

}
