/*
 * Fills the VIP level-up toast from the current player's data. Init sets the header and a message
 * containing the level. It then looks up that level's reward and shows the shard line only when
 * the reward holds premium currency with a positive quantity.
 */
using BelsaNex.ClientUnity.Localization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.UI;
using MeltaTro.Data;


/// <summary>
/// Toast panel that displays information pertaining to achieving a new VIP level.
/// </summary>
public class VIPLevelUpToastPanel : ToastPanel {

	public Text headerText;
	public Text informationText;
	public Text shardText;

	public GameObject shardInfoContainer;

	public void Init( int level ) {
		headerText.text = LanguageContext.GetScriptLanguageEntry("vip_level_up_header");
		informationText.text = string.Format(LanguageContext.GetScriptLanguageEntry("vip_level_up_text"), level );

		// Get any premium currency that we may have earned from leveling and display it
		VipLevel vipLevelInfo = Player.GetCurrentPlayer().GetVipLevelAt(level);
		// Find returns the first currency whose type maps to premium currency. It returns null
		// when none matches, which hides the shard container.
		Currency premiumCurrency = vipLevelInfo.Reward.GetCurrencies().Find( x => EnumUtils.GetCurrencyType(x.Subtype) == Currency.PremiumCurrency );
		if( premiumCurrency != null && premiumCurrency.Quantity > 0 ) {
			shardInfoContainer.SetActive( true );
			shardText.text = string.Format(LanguageContext.GetScriptLanguageEntry("premium_currency_toast_details"), premiumCurrency.Quantity );
		} else {
			shardInfoContainer.SetActive( false );
		}
	}

	public override CanvasGroup CanvasGroup {
		get {
			return GetComponent<CanvasGroup> ();
		}
	}

	public override RectTransform RectTransform {
		get {
			return GetComponent<RectTransform> ();
		}
	}

	public override bool IsActionResponse {
		get {
			return false;
		}
	}

	/// <summary>
	/// Nothing happens at start or end, because Init already sets all the content before the toast
	/// is displayed.
	/// </summary>
	public override void ToastStart() {
	}
	public override void ToastEnd() {
	}
}
