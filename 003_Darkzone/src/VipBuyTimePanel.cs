/*
 * Shows the current player's VIP status and lists the shop items that buy VIP time. Init fills the
 * status header and builds the item list; later Init calls only refresh the existing elements.
 * While the panel is enabled, RefreshTimer runs every second to show the time left as hours,
 * minutes and seconds, and redraws the header in its expired state once that time has run out.
 * Pressing an item's use button redraws the header.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class VipBuyTimePanel : WindowPanel
{
    public GameObject panelPrefab;
    public Transform ScrollView;
    public Button backButton;
    public Button closeButton;

    public Text vipRank;
    public Image vipRankGlow;
    public Text vipActiveLabel;
    public Text vipActiveComment;
    public Slider progressBar;
    public Text vipTimeRemaining;

    /// <summary>
    /// Null until the first Init; InitList fills it, and from then on PopulateItemsPanel only
    /// refreshes these elements instead of instantiating new ones.
    /// </summary>
    private List<ScrollElementShopExpanded> shopItems;

    [Translate("VIP ACTIVE!")]
    public const string vipStatusActiveString = "vip_active_status";
    [Translate("VIP EXPIRED")]
    public const string vipStatusExpiredString = "vip_expired_status";
    [Translate("Add time to keep bonuses!")]
    public const string vipKeepBonusesString = "vip_keep_bonuses";
    [Translate("Add more time to reactivate bonuses!")]
    public const string vipReactivateBonusesString = "vip_reactivate_bonuses";

    public void OnEnable()
    {
        backButton.onClick.AddListener(OnBackButton);
        closeButton.onClick.AddListener(OnCloseButton);

        // The guard keeps a single schedule if OnEnable runs while one is still pending; the zero
        // delay makes the countdown appear at once.
        if (!IsInvoking("RefreshTimer"))
        {
            InvokeRepeating("RefreshTimer", 0, 1.0f);
        }
    }

    public void OnDisable()
    {
        backButton.onClick.RemoveListener(OnBackButton);
        closeButton.onClick.RemoveListener(OnCloseButton);

        if (IsInvoking("RefreshTimer"))
        {
            CancelInvoke("RefreshTimer");
        }
    }

    public void OnBackButton()
    {
        ActivityManager.Back();
    }

    public void OnCloseButton()
    {
        ActivityManager.Close(true);
    }

    public void Init()
    {
        UpdateInfoPanel();
        PopulateItemsPanel();
    }

    /// <summary>
    /// Every color, glow and text here follows the one value IsVipActive, so the header switches
    /// between its active and expired looks as a whole.
    /// </summary>
    private void UpdateInfoPanel()
    {
        Player player = Player.GetCurrentPlayer();
        vipRank.text = player.GetDisplayVipLevel().ToString();
        Color vipOrange = new Color(1, 0.96860f, 0.82750f);
        vipRank.color = player.IsVipActive() ? vipOrange : Color.white;
        vipRankGlow.gameObject.SetActive(player.IsVipActive());

        vipActiveLabel.color = player.IsVipActive() ? TextUtils.orangeColor : TextUtils.inactiveColor;
        vipActiveLabel.text = player.IsVipActive() ? LanguageContext.GetScriptLanguageEntry(vipStatusActiveString) :
            LanguageContext.GetScriptLanguageEntry(vipStatusExpiredString);

        vipActiveComment.text = player.IsVipActive()
            ? LanguageContext.GetScriptLanguageEntry(vipKeepBonusesString)
            : LanguageContext.GetScriptLanguageEntry(vipReactivateBonusesString);
    }


    private void RefreshTimer()
    {
        Player player = Player.GetCurrentPlayer();
        long secondsLeft = player.VipExpireTime - TimerManager.GetServerTimeSeconds();

        // Both values are in seconds, so zero or less means VIP has expired; the header is then
        // redrawn each tick and the countdown text keeps its last value.
        if (secondsLeft <= 0)
        {
            UpdateInfoPanel();
            return;
        }

        var t = TimeSpan.FromSeconds(secondsLeft);
        // Days are folded into hours, so 90061 seconds (1 day, 1 h, 1 min, 1 s) shows as 25:01:01;
        // D2 pads but does not cap, so 100 hours or more print three hour digits.
        string newText = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours + t.Days * 24, t.Minutes, t.Seconds);

        vipTimeRemaining.text = newText;
    }

    private void PopulateItemsPanel()
    {
        if (shopItems == null)
        {
            InitList();
        }
        else
        {
            UpdateList();
        }
    }

    private void UpdateList()
    {
        for (int i = 0; i < shopItems.Count; i++)
        {
            ScrollElementShopExpanded item = shopItems[i];

            item.UpdateState();
        }
    }

    private void InitList()
    {
        shopItems = new List<ScrollElementShopExpanded>();
        var vipTimeItems = GetVipTimeItems();
        for (int i = 0; i < vipTimeItems.Count; i++)
        {
            var item = vipTimeItems[i];
            GameObject sceShopElement = UnityUtils.InstantiateFromPrefab(panelPrefab, ScrollView);
            var shopElement = sceShopElement.GetComponent<ScrollElementShopExpanded>();
            shopElement.Init(item);
            // Each element's use button redraws the status header so it reflects the player's
            // state after a use.
            shopElement.useButton.onClick.AddListener(OnUseButton);

            shopItems.Add(shopElement);
        }
    }

    /// <summary>
    /// Scans every item mold and keeps those whose category subtype maps to the VipTime shop
    /// category, in mold-list order.
    /// </summary>
    private List<Item> GetVipTimeItems()
    {
        MoldManager moldManager = MoldManager.Get();
        List<ItemMold> ItemMolds = moldManager.GetMolds<ItemMold>();
        List<Item> result = new List<Item>();

        foreach (var mold in ItemMolds)
        {
            ShopCategoryType cat = EnumUtils.GetShopCategoryType(mold.category.subtype);
            if (cat == ShopCategoryType.VipTime)
            {
                Item itm = (Item)mold;
                if (itm != null) {
                    result.Add(itm);
                }
            }
        }
        return result;
    }

    private void OnUseButton()
    {
        UpdateInfoPanel();
    }

    public override GameObject[] GetMainHudBGOverlapObjects()
    {
        MainHUDPanel hudPanel = UIController.GetUIController().mainHudPanel;
        return new GameObject[]
        {
            hudPanel.premiumCurrencyHUDPanel.gameObject
        };
    }

    public override bool BlockInput()
    {
        return true;
    }
}
