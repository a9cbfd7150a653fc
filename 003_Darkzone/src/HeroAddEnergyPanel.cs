/*
 * Shows the current player's hero energy with its maximum and lists the shop items in the
 * HeroEnergy category. OnEnable subscribes to hero events, draws the energy, builds the item rows
 * and starts a once-per-second energy refresh. OnDisable undoes all three. Any of the listed hero
 * state changes closes the panel with ActivityManager.Back, and pressing a row's use button only
 * redraws the energy.
 */
using BelsaNex.ClientUnity.Core;
using System;
using System.Collections.Generic;
using UnityEngine;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using UnityEngine.UI;
using MeltaTro.Data;
using MeltaTro.Utils;

public class HeroAddEnergyPanel : WindowPanel
{
    public Text energyValue;
    public Slider energySlider;
    public GameObject componentPanelHeroXPItem;
    public Transform componentPanelOffset;
    
    /// <summary>
    /// This is null until PopulateItemList first runs, and it is replaced with a new list on each
    /// populate.
    /// </summary>
    private List<GameObject> scrollElements;

    /// <summary>
    /// The categories whose shop items become rows, here only HeroEnergy.
    /// </summary>
    private ShopCategoryType[] shopCategoryTypes = new ShopCategoryType[] { ShopCategoryType.HeroEnergy };

    private void OnEnable()
    {
        // Add hero event handling.
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            playerEvents.HeroEvent += OnHeroEvent;
        }

        RefreshEnergy();
        PopulateItemList();

        if (!IsInvoking("RefreshEnergy"))
        {
            // The first repeat comes after one second, because RefreshEnergy has just run
            // directly.
            InvokeRepeating("RefreshEnergy", 1.0f, 1.0f);
        }
    }

    private void OnHeroEvent(object sender, EventArgs e)
    {
        HeroEventArgs heroEvent = e as HeroEventArgs;
        if (heroEvent == null)
        {
            return;
        }

        // Each listed change to the hero closes this panel instead of refreshing it.
        switch (heroEvent.EventType)
        {
            case HeroEventArgs.HeroEventType.Rename:
            case HeroEventArgs.HeroEventType.Executed:
            case HeroEventArgs.HeroEventType.Died:
            case HeroEventArgs.HeroEventType.Revived:
            case HeroEventArgs.HeroEventType.Captured:
            case HeroEventArgs.HeroEventType.Released:
            case HeroEventArgs.HeroEventType.Rescued:
                ActivityManager.Back();
                break;
        }
    }

    private void OnDisable()
    {
        // Remove hero event handling.
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            playerEvents.HeroEvent -= OnHeroEvent;
        }

        UnityUtils.ClearGameObjectList(scrollElements);

        if (IsInvoking("RefreshEnergy"))
        {
            CancelInvoke("RefreshEnergy");
        }
    }

    #region Energy Functions

    private void RefreshEnergy()
    {
        Player player = Player.GetCurrentPlayer();

        // Update Hero Energy
        Hero hero = player.GetHero();
        long energy = hero.Energy;

        // When there is no max energy stat, only the raw energy is shown and the slider is hidden.
        Stat maxEnergyStat = player.CalculateStat("hero_max_energy");
        if (maxEnergyStat != null)
        {
            // The stat value is truncated to int before it is formatted and used for the slider.
            int heroMaxEnergy = (int)maxEnergyStat.CalculateValue();
            energyValue.text = CostUtils.LargeValueFormat(energy) + "/" + CostUtils.LargeValueFormat(heroMaxEnergy);

            float heroXPPercent = HeroUtils.UpdateHeroXPSlider(energy, heroMaxEnergy);
            energySlider.value = heroXPPercent;

            energySlider.gameObject.SetActive(true);
        }
        else
        {
            energyValue.text = CostUtils.LargeValueFormat(energy);
            energySlider.gameObject.SetActive(false);
        }
    }

    private void PopulateItemList()
    {
        // Call whenever data changed.
        if (shopCategoryTypes.Length <= 0 || shopCategoryTypes == null)
        {
            return;
        }

        scrollElements = new List<GameObject>();

        Shop shop = GameManager.Instance.InstanceManager.Shop;
        for (int i = 0; i < shopCategoryTypes.Length; i++)
        {
            List<Item> items = shop.GetItems(shopCategoryTypes[i]);

            for (int j = 0; j < items.Count; j++)
            {
                Item item = items[j];

                GameObject newScrollElement = UnityUtils.InstantiateFromPrefab(componentPanelHeroXPItem, componentPanelOffset);
                // The prefab must carry a ScrollElementShopExpanded component, which supplies Init
                // and useButton.
                ScrollElementShopExpanded scrollComponent = newScrollElement.GetComponent<ScrollElementShopExpanded>();
                scrollComponent.Init(item);
                // The listener only refreshes the energy display, so the item use itself is left
                // to the row component.
                scrollComponent.useButton.onClick.AddListener(() => OnUseButton());
                scrollElements.Add(newScrollElement);
            }               
        }          
    }
    #endregion

    /// <summary>
    /// Maps an item's shop category to a use task. Only HeroXp yields one, built with the living
    /// hero, and every other category returns null.
    /// </summary>
    private UseItemTask IdentifyItemTaskType(Item item)
    {        
        ItemCategory itemType = item.Category;
        ShopCategoryType shopType = EnumUtils.GetShopCategoryType(itemType.Subtype);
        Player player = Player.GetCurrentPlayer();
        switch (shopType)
        {            
            case ShopCategoryType.HeroXp:
                return new UseHeroXpItemTask(item, player.GetHeroAlive());
        }
        return null;
    }

    private void OnUseButton()
    {
        RefreshEnergy();
    }

    public void OnBackButton()
    {
        ActivityManager.Back();
    }

    public override bool BlockInput()
    {
        return true;
    }

    /// <summary>
    /// Keeps the premium currency HUD visible over this panel's background.
    /// </summary>
    public override GameObject[] GetMainHudBGOverlapObjects()
    {
        MainHUDPanel mainHUD = UIController.GetUIController().mainHudPanel;
        return new GameObject[] { mainHUD.premiumCurrencyHUDPanel.gameObject };
    }
}
