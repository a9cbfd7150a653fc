using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Localization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A panel to display info about reward items.
/// </summary>
public class RewardItemPanel : MonoBehaviour {

    // Icon of the reward.
    public Image rewardIcon;

    // Shows the number of this reward that is awarded.
    public Text rewardText;

    // The button that takes you to Item Details.
    public Button detailsButton;

    /// <summary>
    /// Generates a panel to show a reward item.
    /// </summary>
    /// <param name="gameData">Reward item data.</param>
    public void SetGameData(GameData gameData) {         
        // Add the click functionality.
        if(this.detailsButton != null){
            // The listener is added on every call, so calling Init more than once adds a handler
            // for each call.
            this.detailsButton.onClick.AddListener(() => OnDetailsClick(gameData));
        }
    }

    // Initializes the reward panel from the gamedata passed in.
    public void Init(GameData gameData)
    {
        Init(gameData, false, 100d);
    }
    
    public void Init(GameData gameData, bool verbose)
    {
        Init(gameData, verbose, 100d);
    }

    /// <summary>
    /// chance is a percentage and only matters for caches. The default of 100 means no chance
    /// suffix is shown.
    /// </summary>
    public void Init(GameData gameData, bool verbose, double chance)
    {
        // If this is a currency, display it as such.
        if (gameData is Currency)
        {
            SetCurrency((Currency)gameData, verbose);
        }

        // If this is a stat, display it as such.
        else if(gameData is Stat) 
        {
            SetStat((Stat)gameData);
        }

        // If this is an item, display it as such.
        else if(gameData is Item) 
        {
            SetItem((Item)gameData);
        }

        // If this is a unit, display it as such.
        else if (gameData is Unit)
        {
            SetUnit((Unit)gameData);
        }
        else if (gameData is Cache)
        {
            SetCache((Cache)gameData, chance);
        }

        SetGameData(gameData);
    }

    public void InitHeroXp(long xp)
    {
        // The icon and text are set directly, with no check for a missing sprite.
        this.rewardIcon.sprite = ResourceManager.GetRewardSpriteResource("icon_reward_xp");
        string xpText = TextUtils.DisplayShortenedValue(xp);
        this.rewardText.text = xpText;

        detailsButton.onClick.AddListener(() => OnHeroXPDetailsClick(xp));
    }

    public void InitPower(long power)
    {
        this.rewardIcon.sprite = ResourceManager.GetRewardSpriteResource("icon_reward_power");
        string xpText = TextUtils.DisplayShortenedValue(power);
        this.rewardText.text = xpText;

        detailsButton.onClick.AddListener(() => OnPowerDetailsClick(power));
    }

    /// <summary>
    /// The large sprite is tried first. If it is missing, the regular currency sprite is used
    /// instead.
    /// </summary>
    protected virtual void SetCurrency(Currency currency, bool verbose) {
        // Set the icon
        string largeSpriteName = EnumUtils.GetCurrencyLargeSpriteName(currency.Subtype);
        Sprite sprite = ResourceManager.GetCurrencySpriteLargeResource(largeSpriteName);
        if (sprite != null) {
            this.rewardIcon.sprite = sprite;
        } else {
            // If the large sprite doesn't exist, just use the current smaller sprite.
            this.rewardIcon.sprite = ResourceManager.GetCurrencySpriteResource(EnumUtils.GetCurrencySpriteName(EnumUtils.GetCurrencyType(currency.Subtype)));
        }

        // Set the text.
        if (verbose) {
            this.rewardText.text = LanguageContextHelper.GetCurrencyNameFromMold(currency.Subtype) + " x " + currency.Quantity;
        } else {
            // Non-verbose mode shows only the formatted amount. Verbose mode puts the localized
            // name before the raw quantity.
            this.rewardText.text = CostUtils.LargeValueFormat(currency.Quantity);
        }
    }

    protected virtual void SetUnit(Unit unit) {
        // set icon
        string troopType = EnumUtils.GetTroopSpriteName(unit.Subtype);
        this.rewardIcon.sprite = ResourceManager.GetTroopSpriteResource(troopType);

        // set text
        this.rewardText.text = LanguageContext.GetServerLanguageEntry(unit.Name) + " x " + unit.Quantity;
    }

    protected virtual void SetCache(Cache cache, double chance) {
        // set icon
        string cacheType = EnumUtils.GetAllianceCacheSpriteName(EnumUtils.GetAllianceCacheType(cache.Subtype));
        this.rewardIcon.sprite = ResourceManager.GetAllianceCacheSpriteResource(cacheType);

        // set text
        this.rewardText.text = LanguageContext.GetServerLanguageEntry(cache.Name) + " x " + cache.Quantity + (chance < 100 ? " (" + Mathf.RoundToInt((float)chance * 100) + "%)" : string.Empty);
    }

    /// <summary>
    /// Stats show only their localized name, with no quantity.
    /// </summary>
    private void SetStat(Stat stat) {
        // Set the main icon to the dollar sign icon.
        this.rewardIcon.sprite = ResourceManager.GetRewardSpriteResource("icon_reward_stat");

        // Set the text.
        this.rewardText.text = LanguageContext.GetServerLanguageEntry(stat.Name);
    }

    protected virtual void SetItem(Item item) {
        // Set the icon image.
        this.rewardIcon.sprite = SpriteUtils.GetSprite(EnumUtils.GetItemTypeFromSubtype(item.Subtype));

        // Try to get the item's name from the mold, or strip the name's language code.
        string itemName = LanguageContextHelper.GetItemNameFromMold(item.Subtype);
        // When there is no mold name, the item's own name is used with its language prefix
        // removed.
        if(itemName == null) itemName = LanguageUtils.StripLanguagePrefix(item.Name);

        // Set the text.
        this.rewardText.text = item.Quantity + " x " + itemName;
    }

    /// <summary>
    /// Opens the details panel for any reward type over the current screen.
    /// </summary>
    private void OnDetailsClick(BelsaNex.ClientUnity.Data.GameData data) {
        UIController uiController = UIController.GetUIController();
        uiController.itemDetailsPanel.HandleContents(data);
        ActivityManager.Show(uiController.itemDetailsPanel, PanelType.FullscreenAdditive, true);
    }

    private void OnHeroXPDetailsClick(long heroXP){
        UIController uiController = UIController.GetUIController();
        uiController.itemDetailsPanel.HandleHeroXP(heroXP);
        ActivityManager.Show(uiController.itemDetailsPanel, PanelType.FullscreenAdditive, true);
    }

    private void OnPowerDetailsClick(long power){
        UIController uiController = UIController.GetUIController();
        uiController.itemDetailsPanel.HandlePower(power);
        ActivityManager.Show(uiController.itemDetailsPanel, PanelType.FullscreenAdditive, true);
    }
}
