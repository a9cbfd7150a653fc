/*
 * Sets up one shop row, made of a name label and an image, from a unit, item, currency, alliance
 * cache or the high-roller key. Each setter localizes a server or script name and looks up a
 * matching sprite. Items that have random contents also activate an info button, which opens the
 * loot box percentage panel for that item's mold.
 */
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemData : MonoBehaviour
{
    [Translate("High Roller Unlock")]
    public static readonly string highRollerUnlock = "high_roller_unlock";

    public Text itemName;
    public Image image;
    public GameObject infoButtonObject;
    public Button infoButton;

    public void SetUnit(Unit unit)
    {
        // Quantities are formatted differently by source. Units use DisplayShortenedValue with " x
        // ", items use the raw number with " x ", and currencies use LargeValueFormat with a plain
        // space.
        itemName.text = TextUtils.DisplayShortenedValue(unit.Quantity) + " x " + BelsaNex.ClientUnity.Localization.LanguageContext.GetServerLanguageEntry(unit.GetName());
        image.sprite = ResourceManager.GetTroopSpriteResource(EnumUtils.GetTroopSpriteName(unit.Subtype));
    }

    public void SetItem(Item item)
    {
        itemName.text = item.Quantity + " x " + BelsaNex.ClientUnity.Localization.LanguageContext.GetServerLanguageEntry(item.GetName());
        image.sprite = SpriteUtils.GetLargeSprite(EnumUtils.GetItemTypeFromSubtype(item.Subtype));

        // The info button is turned on only when both references are assigned and the item lists
        // random contents. Otherwise it stays as the prefab left it. The listener captures this
        // item for the click.
        if (infoButtonObject != null && infoButton != null)
        {
            if (item.containsRandom != null && item.containsRandom.Count > 0)
            {
                infoButtonObject.SetActive(true);
                infoButton.enabled = true;
                infoButton.onClick.AddListener(delegate { OnInfoButtonClick(item); });
            }
        }
    }

    public void SetCurrency(Currency currency)
    {
        itemName.text = CostUtils.LargeValueFormat(currency.Quantity) + " " + BelsaNex.ClientUnity.Localization.LanguageContext.GetServerLanguageEntry(currency.GetName());
        Sprite sprite = ResourceManager.GetCurrencySpriteResource(EnumUtils.GetCurrencySpriteName(currency.Subtype));
        if (sprite != null)
        {
            image.sprite = sprite;
        }
    }

    public void SetAllianceCache(MeltaTro.Data.Cache cache)
    {
        MoldManager moldManager = MoldManager.Get();
        // The cache mold, looked up by subtype, supplies the localized name. The sprite name comes
        // from the cache type derived from the same subtype.
        CacheMold cacheMold = moldManager.GetMold<CacheMold>(cache.Subtype);

        itemName.text = BelsaNex.ClientUnity.Localization.LanguageContext.GetServerLanguageEntry(cacheMold.GetName());
        // When no sprite resolves, the image keeps its current sprite.
        Sprite sprite = ResourceManager.GetAllianceCacheSpriteResource(EnumUtils.GetAllianceCacheSpriteName(EnumUtils.GetAllianceCacheType(cache.Subtype)));
        if (sprite != null)
        {
            image.sprite = sprite;
        }
    }

    public void SetHighRollerKey()
    {
        itemName.text = BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry(highRollerUnlock);
        image.sprite = SpriteUtils.GetSprite(ItemType.HighSpin);
    }

    public void OnInfoButtonClick(Item item)
    {
        UIController uiController = UIController.GetUIController();

        MoldManager moldManager = MoldManager.Get();
        // The mold for the item's subtype is what the percentage panel is built from.
        ItemMold mold = moldManager.GetMold<ItemMold>(item.Subtype);

        // Init runs before Show so the panel already holds this item's data when it appears.
        uiController.mainHudPanel.LootBoxPercentageInformationPanel.Init(mold);

        BelsaNex.ClientUnity.Activity.ActivityManager.Show(uiController.mainHudPanel.LootBoxPercentageInformationPanel, PanelType.WORLD, false);
    }
}
