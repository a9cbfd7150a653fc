/*
 * Shows the current player's hero level, total XP and progress within the level, and lists the
 * shop items in the HeroXp category. OnEnable subscribes to hero events, draws the three progress
 * parts, builds the item rows and starts UpdateProgress once per second. OnDisable unsubscribes,
 * destroys the rows and stops the timer. A listed hero state change closes the panel, and a row's
 * use button redraws the progress at once.
 */
using BelsaNex.ClientUnity.Core;
using System;
using System.Collections.Generic;
using UnityEngine;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Localization;
using UnityEngine.UI;
using MeltaTro.Data;
using MeltaTro.Utils;

public class HeroAddXPPanel : WindowPanel
{
    public Text thisLevelXPValue;
    public Text totalXPValue;
    public Slider heroXPSlider;
    public Text heroLevel;
    public GameObject componentPanelHeroXPItem;
    public Transform componentPanelOffset;
    
    /// <summary>
    /// This is null until PopulateItemList runs, and it is replaced on each populate.
    /// </summary>
    private List<GameObject> scrollElements;

    private ShopCategoryType[] shopCategoryTypes = new ShopCategoryType[] { ShopCategoryType.HeroXp };

    private void OnEnable()
    {
        // Add hero event handling.
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            playerEvents.HeroEvent += OnHeroEvent;
        }

        PopulateHeroLevel();
        PopulateCurrentXP();
        PopulateInProgressPanel();
        PopulateItemList();

        if (!IsInvoking("UpdateProgress"))
        {
            // Starts after one second, because the values were just drawn above.
            InvokeRepeating("UpdateProgress", 1.0f, 1.0f);
        }
    }

    private void OnHeroEvent(object sender, EventArgs e)
    {
        HeroEventArgs heroEvent = e as HeroEventArgs;
        if (heroEvent == null)
        {
            return;
        }

        // Any of these hero changes closes the panel with Back instead of redrawing it.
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

        if (IsInvoking("UpdateProgress"))
        {
            CancelInvoke("UpdateProgress");
        }
    }

    /// <summary>
    /// Redraws everything except the item list, which is built only in OnEnable.
    /// </summary>
    private void UpdateProgress()
    {
        PopulateHeroLevel();
        PopulateCurrentXP();
        PopulateInProgressPanel();
    }

    private void PopulateHeroLevel()
    {
        Player player = Player.GetCurrentPlayer();
        Hero hero = player.GetHero();
        heroLevel.text = hero.GetLevel().ToString();
    }

    private void PopulateCurrentXP()
    {
        Player player = Player.GetCurrentPlayer();
        Hero hero = player.GetHero();
        long totalXp = hero.Xp;
        totalXPValue.text = CostUtils.LargeValueFormat(totalXp);
    }

    /// <summary>
    /// At maximum level, or when GetXpNext is 0, the label shows 0 and the slider is set to 100,
    /// which skips the subtraction below.
    /// </summary>
    private void PopulateInProgressPanel()
    {
        Player player = Player.GetCurrentPlayer();
        Hero hero = player.GetHero();

        // Handle Max Level
        if (hero.GetLevel() >= hero.GetMaxLevel())
        {
            thisLevelXPValue.text = "0";
            heroXPSlider.value = 100;
            return;
        }

        long xpNextTotal = hero.GetXpNext();
        long xpCurrentTotal = hero.GetXpCurrent();
        // Currently it is 0L and that breaks the math below. This gets the math to work correctly
        if (xpNextTotal == 0L)
        {
            thisLevelXPValue.text = "0";
            heroXPSlider.value = 100;
            return;
        }

        // For example, with xpNext 1000, xpCurrent 600 and xpRemaining 150, remaining is 400,
        // needed is 250, the label shows 150 and the slider gets (250, 400).
        long remainingXpToEarn = xpNextTotal - xpCurrentTotal;
        long neededXpToEarn = remainingXpToEarn - hero.GetXpRemaining();
        long currentLevelEarnedXP = hero.GetXpRemaining();
        // A negative GetXpRemaining is shown as 0, but the unclamped value is still used for
        // neededXpToEarn above.
        if (currentLevelEarnedXP < 0)
        {
            currentLevelEarnedXP = 0;
        }
        thisLevelXPValue.text = CostUtils.LargeValueFormat(currentLevelEarnedXP);

        float heroXPPercent = HeroUtils.UpdateHeroXPSlider(neededXpToEarn, remainingXpToEarn);
        heroXPSlider.value = heroXPPercent;
    }

    private void PopulateItemList()
    {
        // Call whenever data changed.
        if (shopCategoryTypes.Length <= 0 || shopCategoryTypes == null)
            return;

        scrollElements = new List<GameObject>();

        Shop shop = GameManager.Instance.InstanceManager.Shop;
        for (int i = 0; i < shopCategoryTypes.Length; i++)
        {            
            List<Item> items = shop.GetItems(shopCategoryTypes[i]);

            for (int j = 0; j < items.Count; j++)
            {
                Item item = items[j];

                GameObject newScrollElement = UnityUtils.InstantiateFromPrefab(componentPanelHeroXPItem, componentPanelOffset);
                // The prefab must carry ScrollElementShopExpanded, which supplies Init and
                // useButton.
                ScrollElementShopExpanded scrollComponent = newScrollElement.GetComponent<ScrollElementShopExpanded>();
                scrollComponent.Init(item);
                scrollComponent.useButton.onClick.AddListener(() => OnUseButton());
                scrollElements.Add(newScrollElement);
            }               
        }          
    }

    /// <summary>
    /// Returns a UseHeroXpItemTask for the living hero when the item's category maps to HeroXp, and
    /// null otherwise.
    /// </summary>
    private UseItemTask identifyItemTaskType(Item item)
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
        UpdateProgress();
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
    /// Keeps the premium currency HUD visible above this panel.
    /// </summary>
    public override GameObject[] GetMainHudBGOverlapObjects()
    {
        MainHUDPanel mainHUD = UIController.GetUIController().mainHudPanel;
        return new GameObject[] { mainHUD.premiumCurrencyHUDPanel.gameObject };
    }
}
