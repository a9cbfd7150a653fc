using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using MeltaTro.Localization;

public class ComponentPanelEventReward : MonoBehaviour {

	public Text rewardText;
    public Image rewardImage;

    #region [Public Methods]

    /// <summary>
    /// Items and caches read "N x name". Currency reads "N name", without the "x".
    /// </summary>
    public void SetChallengeRewardComponentPanel(Item rewardItem) {

        string quantity = rewardItem.Quantity + " x ";

        rewardText.text = quantity + LanguageContextHelper.GetNameFromMold("item", rewardItem.Subtype);
        rewardImage.sprite = SpriteUtils.GetLargeSprite(EnumUtils.GetItemTypeFromSubtype(rewardItem.Subtype));
    }

    // Set the reward text and image for the reward currency
    public void SetChallengeRewardComponentPanel(Currency rewardCurrency) {

        rewardText.text = rewardCurrency.Quantity + " " + LanguageContextHelper.GetNameFromMold("currency", rewardCurrency.Subtype);
        rewardImage.sprite = ResourceManager.GetCurrencySpriteResource(EnumUtils.GetCurrencyType(rewardCurrency.Subtype));
    }

    public void SetChallengeRewardComponentPanel(Cache rewardCache) {

        string quantity = rewardCache.Quantity + " x ";

        rewardText.text = quantity + LanguageContextHelper.GetNameFromMold("cache", rewardCache.Subtype);
        rewardImage.sprite = ResourceManager.GetAllianceCacheSpriteResource(EnumUtils.GetAllianceCacheType(rewardCache.Subtype));
    }
    #endregion
}
