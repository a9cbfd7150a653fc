/*
 * Fills one reward or allowance tile in the UI: each Init overload fills the same icon and text
 * fields from a different data kind and sets the tile's LayoutElement minimum width so the parent
 * layout spaces tiles. Most overloads resize the icon to its sprite's native size and then apply
 * their own scale and offset. Init(StructureAllowance) and Init(Stat) leave scale and position
 * untouched, so they keep whatever an earlier call set.
 */
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;

public class HeadquartersUpgradeAllowanceComponent : MonoBehaviour
{
    public GameObject container;
    public Image structureIcon;
    public Text quantity;
    public Image glowImage;
	
    public void Init(StructureAllowance structureAllowance)
    {
        // The structure type drives both the icon lookup and the tile width below.
        var structureType = EnumUtils.GetStructureType(structureAllowance.TargetSubtype);
        this.structureIcon.sprite = ResourceManager.GetStructureIconSpriteResource (structureType);
        this.quantity.text = "x " + structureAllowance.Quantity;
        // Turrets get a 300-wide tile and every other structure type 440; no SetNativeSize here,
        // so the icon keeps its prefab rect size.
        gameObject.GetComponent<LayoutElement>().minWidth = structureType == StructureType.Turret ? 300 : 440;
    }

    public void Init(Item item)
    {
        this.structureIcon.sprite = SpriteUtils.GetSprite(EnumUtils.GetItemTypeFromSubtype(item.Subtype));
        this.quantity.text = "x " + item.Quantity;
        // Native size must come first: it sets the rect to the sprite's pixel size, and the 1.2
        // scale and 19-unit lift then apply on top of that.
        structureIcon.SetNativeSize();
        var rectTransform = structureIcon.GetComponent<RectTransform>();
        rectTransform.localScale = new Vector3(1.2f,1.2f,1.2f);
        rectTransform.localPosition = new Vector3(0f,19f,0f);
        gameObject.GetComponent<LayoutElement>().minWidth = 250;
    }

    public void Init(Currency currency)
    {
        this.structureIcon.sprite = ResourceManager.GetCurrencySpriteLargeResource(EnumUtils.GetCurrencyLargeSpriteName(EnumUtils.GetCurrencyType(currency.Subtype)));
        // Unlike items and structures, currency shows the bare number with no "x " prefix.
        this.quantity.text = currency.Quantity.ToString();
        structureIcon.SetNativeSize();
        var rectTransform = structureIcon.GetComponent<RectTransform>();
        rectTransform.localScale = new Vector3(0.9f,0.92f,0.9f);
        rectTransform.localPosition = new Vector3(0f,36f,0f);
        gameObject.GetComponent<LayoutElement>().minWidth = 250;
    }
	
    public void Init(Stat stat)
    {
        this.structureIcon.sprite = ResourceManager.GetRewardSpriteResource("icon_reward_stat");
        // A stat shows its localized name instead of a quantity.
        this.quantity.text = LanguageContext.GetServerLanguageEntry(stat.Name);
        structureIcon.SetNativeSize();
        gameObject.GetComponent<LayoutElement>().minWidth = 250;
    }
    
	
    public void InitHeroXP(long value)
    {
        this.structureIcon.sprite = ResourceManager.GetRewardSpriteResource("icon_reward_xp");
        // The value is shown in shortened form instead of the full long.
        this.quantity.text = TextUtils.DisplayShortenedValue(value);
        structureIcon.SetNativeSize();
        var rectTransform = structureIcon.GetComponent<RectTransform>();
        rectTransform.localScale = new Vector3(2f,2f,2f);
        rectTransform.localPosition = new Vector3(0f,29f,0f);
        gameObject.GetComponent<LayoutElement>().minWidth = 250;
    }
	
    public void InitPower(long value)
    {
        this.structureIcon.sprite = ResourceManager.GetRewardSpriteResource("icon_reward_power");
        this.quantity.text = TextUtils.DisplayShortenedValue(value);
        structureIcon.SetNativeSize();
        var rectTransform = structureIcon.GetComponent<RectTransform>();
        rectTransform.localScale = new Vector3(2f,2f,2f);
        rectTransform.localPosition = new Vector3(0f,29f,0f);
        gameObject.GetComponent<LayoutElement>().minWidth = 250;
    }
}
