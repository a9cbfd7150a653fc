using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Header row for one reward band of the event ranking. The rows added with AddChild belong to it.
/// </summary>
public class ComponentPanelEventRankHeader : MonoBehaviour {

    public Image iconSprite;
	public Text rankHeaderText;
	public Text currencyValue;

	public Button showChildrenComponents;

	public Image currencyImage;

	List<ComponentPanelEventRankPlayer> childrenComponents = new List<ComponentPanelEventRankPlayer>();

	public void AddChild(ComponentPanelEventRankPlayer child) {
		childrenComponents.Add(child);
	}

	public void SetRank(Color color, string rankText, long rewardValue, CurrencyType currencyType) {

        iconSprite.color = color;

		rankHeaderText.text = rankText;
		
		currencyValue.text = TextUtils.DisplayShortenedValue(rewardValue);
		currencyImage.sprite = ResourceManager.GetCurrencySpriteResource(currencyType);
	}
	
	/// <summary>
	/// This overload shows a troop reward instead of a currency, taking its icon from the unit type
	/// name.
	/// </summary>
	public void SetRank(Color color, string rankText, long unitValue, string unitType) {

        iconSprite.color = color;

        rankHeaderText.text = rankText;

        currencyValue.text = TextUtils.DisplayShortenedValue(unitValue);
        currencyImage.sprite = ResourceManager.GetTroopSpriteResource(EnumUtils.GetTroopSpriteName(unitType));
	}

    public void SetText(string rankText) {
        rankHeaderText.text = rankText;
    }
}
