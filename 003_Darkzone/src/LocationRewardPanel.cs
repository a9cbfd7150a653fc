/*
 * Overrides the per-type display hooks of RewardItemPanel to set an icon, an icon scale and a
 * quantity label for each reward.
 */
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class LocationRewardPanel : RewardItemPanel
{
    protected override void SetCurrency(Currency currency, bool verbose)
    {
        // Tries the large currency sprite first, and falls back to the regular sprite for the
        // currency's type when no large one is found.
        string spriteName = EnumUtils.GetCurrencyLargeSpriteName(currency.Subtype);
        Sprite currencyIcon = ResourceManager.GetCurrencySpriteLargeResource(spriteName);
        if (currencyIcon == null)
        {
            currencyIcon = ResourceManager.GetCurrencySpriteResource(EnumUtils.GetCurrencySpriteName(EnumUtils.GetCurrencyType(currency.Subtype)));
        }
        rewardIcon.sprite = currencyIcon;
        rewardIcon.gameObject.GetComponent<RectTransform>().localScale = new Vector3(0.9f, 0.9f, 1f);
        rewardText.text = TextUtils.DisplayShortenedValue(currency.Quantity);
    }

    protected override void SetUnit(Unit unit)
    {
        string spriteName = EnumUtils.GetTroopSpriteName(unit.Subtype);
        rewardIcon.sprite = ResourceManager.GetTroopSpriteResource(spriteName);
        // The label shows "x" and the count only when there is more than one, so a single unit has
        // an empty label.
        rewardText.text = unit.Quantity > 1 ? "x" + unit.Quantity : string.Empty;
    }

    protected override void SetCache(Cache cache, double chance)
    {
        string spriteName = EnumUtils.GetAllianceCacheSpriteName(EnumUtils.GetAllianceCacheType(cache.Subtype));
        rewardIcon.sprite = ResourceManager.GetAllianceCacheSpriteResource(spriteName);
        // A chance below 100 adds a rounded percent, so 0.25 gives " (25%)" and a quantity of 3
        // with that chance gives "x3 (25%)".
        rewardText.text = (cache.Quantity > 1 ? "x" + cache.Quantity : string.Empty) + (chance < 100 ? " (" + Mathf.RoundToInt((float)chance*100) + "%)" : string.Empty);
    }

    protected override void SetItem(Item item)
    {
        rewardIcon.sprite = SpriteUtils.GetSprite(EnumUtils.GetItemTypeFromSubtype(item.Subtype));
        // The item's shop category sets the icon scale: 1.4 for core upgrades, 1.2 for currency or
        // undefined, and other categories leave the scale unchanged.
        ItemMold mold = MoldManager.Get().GetMold<ItemMold>(item.Subtype);
        ShopCategoryType categoryType = EnumUtils.GetShopCategoryType(mold.category.subtype);
        if(categoryType == ShopCategoryType.CoreUpgrades)
        {
            rewardIcon.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1.4f, 1.4f, 1f);
        }else if(categoryType == ShopCategoryType.Currency || categoryType == ShopCategoryType.Undefined)
        {
            rewardIcon.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1.2f, 1.2f, 1f);
        }
        rewardText.text = item.Quantity > 1 ? "x" + item.Quantity : string.Empty;
    }
}
