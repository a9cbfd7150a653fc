/*
 * Fills one icon-and-count entry in a combat result list for a currency, item, unit or cache, and
 * records which kind it shows. Each setter picks the sprite and the shortened quantity text, and
 * it can clear the icon material if asked. It then wires the details button to open the item
 * details panel as a modal for that data. The recorded kind later picks the impact sound.
 */
using UnityEngine;
using UnityEngine.UI;

using MeltaTro.Data;

using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.UI;

public class ComponentCombatAquiredLost : MonoBehaviour {

	public enum ComponentType { Currency, Item, Unit }
	public Image icon;
	public Text value;
	public Button detailsButton;
	private ComponentType componentType;

	public ComponentType GetComponentType() {
		return componentType;
	}

	public void SetCurrency(Currency currency, bool isAquired, bool removeMaterial = false) {
		componentType = ComponentType.Currency;
		string currencyIconSubtype = EnumUtils.GetCurrencySpriteName(EnumUtils.GetCurrencyType(currency.Subtype));
		Sprite iconSprite = ResourceManager.GetCurrencySpriteResource(currencyIconSubtype);
		// When no sprite is found, the icon keeps whatever sprite it already had.
		if(iconSprite != null) {
			icon.sprite = iconSprite;
		}
		value.text = TextUtils.DisplayShortenedValue(currency.Quantity);
		// Acquired currency is drawn in the main text color and lost currency in the problem
		// color; other kinds keep the text's existing color.
		value.color = isAquired ? TextUtils.mainColor : TextUtils.problemColor;
		if(removeMaterial) {
			icon.material = null;
		}
		detailsButton.onClick.AddListener(() => OnDetailsClick(currency));
	}

	public void SetItem(Item item, bool removeMaterial = false) {
		componentType = ComponentType.Item;
		icon.sprite = SpriteUtils.GetLargeSprite(EnumUtils.GetItemTypeFromSubtype(item.Subtype));
		value.text = TextUtils.DisplayShortenedValue(item.Quantity);
		if(removeMaterial) {
			icon.material = null;
		}
		detailsButton.onClick.AddListener(() => OnDetailsClick(item));
	}

	public void SetUnit(Unit unit, bool removeMaterial = false) {
		componentType = ComponentType.Unit;
		icon.sprite = ResourceManager.GetTroopSpriteResource(EnumUtils.GetTroopSpriteName(unit.Subtype));
		value.text = TextUtils.DisplayShortenedValue(unit.Quantity);
		if(removeMaterial) {
			icon.material = null;
		}
		detailsButton.onClick.AddListener(() => OnDetailsClick(unit));
	}

	public void SetCache(Cache cache, bool removeMaterial = false) {
		// Caches are recorded as Item, so they play the reward sound too.
		componentType = ComponentType.Item;
		icon.sprite = ResourceManager.GetAllianceCacheSpriteResource(EnumUtils.GetAllianceCacheSpriteName(EnumUtils.GetAllianceCacheType(cache.Subtype)));
		value.text = TextUtils.DisplayShortenedValue(cache.Quantity);
		if(removeMaterial) {
			icon.material = null;
		}
		detailsButton.onClick.AddListener(() => OnDetailsClick(cache));
	}

	void OnDetailsClick(GameData data) {
        UIController uic = UIController.GetUIController();
		uic.itemDetailsPanel.HandleContents(data);
		ActivityManager.Show(uic.itemDetailsPanel, PanelType.Modal, true);
	}

	/// <summary>
	/// Unit entries match no case and play no sound.
	/// </summary>
	public void PlayUIImpactSound() {
		switch(componentType) {
		case ComponentType.Currency:
			SoundManager.instance.PlayCollectResourcesSFX();
			break;
		case ComponentType.Item:
			SoundManager.instance.PlayCollectRewardSFX();
			break;
		}
	}
}
