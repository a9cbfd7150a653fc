/*
 * A confirmation window for moving the player's city to a chosen map position. Init stores the
 * target and realm, shows how many teleport items are held, and picks the use panel or the buy
 * panel. Both paths go through TryIncomingMarchWarning, which asks for confirmation when a march
 * is heading to the home city. Buying checks the premium currency price from the item mold, sends
 * a buy task and, on success, runs DoTeleportButtonClick. That method validates the destination,
 * picks an owned teleport item and sends the teleport task.
 */
using System;

using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;

using UnityEngine;
using UnityEngine.UI;

using Currency = MeltaTro.Data.Currency;
using Item = MeltaTro.Data.Item;
using Player = MeltaTro.Data.Player;
using MeltaTro.Scene;
using MeltaTro.UI;
using MeltaTro.Data;

public class TeleportPanel : WindowPanel
{
	[Translate("Missing Location")]
	public static readonly string missingLocationTitle = "missing_teleport_location_title";
	[Translate("The location has not been set.")]
	public static readonly string missingLocationMessage = "missing_teleport_location_message";

	[Translate("Teleport Available: ")]
	public static readonly string teleportsAvailable = "teleports_available";

	[Translate("Warning Incoming March")]
	public static readonly string incomingMarchTitle = "teleport_incoming_march_warning_title";
	[Translate("Attempting to teleport with any incoming marches will cause those marches to resolve immediately!")]
	public static readonly string incomingMarchMessage = "teleport_incoming_march_warning_message";

	public Text locationText;
	public Text numberOfValidTeleports;

	public GameObject UseAndContinuePanel;
	public GameObject NotAvailablePanel;

	public Image buySpinner;
	public Button shardBuyButton;
	public Button cancelButton;

	/// <summary>
	/// x, y and realmId are set only by Init and read by DoTeleportButtonClick, so Init must run
	/// before either button is used.
	/// </summary>
	private int x;
	private int y;
	private long realmId;

	/// <summary>
	/// Tag that is counted in Init and bought with premium currency. The item actually used is
	/// chosen from Item.TeleportItems.
	/// </summary>
	public static string teleportItemTag = "city_teleport";
	public Text premiumCurrency;

	public void Init(RealmVector position, long realmUid)
	{
		this.x = position.x;
		this.y = position.y;
		this.realmId = realmUid;
		locationText.text = "[ " + position.x + "," + position.y + " ]";
		Player player = Player.GetCurrentPlayer();
		// A missing inventory entry counts as zero items. The count is then shown in the problem
		// colour, and the buy panel replaces the use panel.
		if (player.Inventory.Get(teleportItemTag) != null)
		{
			int numberOfTickets = player.Inventory.Get(teleportItemTag).Quantity;
			numberOfValidTeleports.text = LanguageContext.GetScriptLanguageEntry(teleportsAvailable, null) + numberOfTickets;
			numberOfValidTeleports.color = TextUtils.mainColor;
			UseAndContinuePanel.SetActive(true);
			NotAvailablePanel.SetActive(false);
		}
		else
		{
			numberOfValidTeleports.text = LanguageContext.GetScriptLanguageEntry(teleportsAvailable, null) + "0";
			numberOfValidTeleports.color = TextUtils.problemColor;
			UseAndContinuePanel.SetActive(false);
			NotAvailablePanel.SetActive(true);
		}
		SetCurrency();
	}

	public void OnCloseButton()
	{
		ActivityManager.Close();
	}

	public void BuyAndUseTeleportButtonClick()
	{
		// The purchase runs only after the incoming-march warning is accepted, or when no march is
		// incoming.
		TryIncomingMarchWarning(delegate()
		{
			Player player = Player.GetCurrentPlayer();

			long price = 0;
			String currencyKey = EnumUtils.GetCurrencyKey(Currency.PremiumCurrency);
			ItemMold item_mold = MoldManager.Get().GetMold<ItemMold>(TeleportPanel.teleportItemTag);

			// The price comes from the first cost of each cost entry whose subtype is premium
			// currency, and a later match overwrites an earlier one. With no match the price stays
			// 0.
			for (int i = 0; i < item_mold.item_costs.Length; i++)
			{
				ItemCostsMold cost = item_mold.item_costs[i];

				CostMold price_type = cost.costs[0];

				if (price_type.target_subtype.Equals(currencyKey))
				{
					price = price_type.quantity;
				}
			}

			if (!player.CurrencySet.CanSubtract(currencyKey, price))
			{
				NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("insufficient_funds"), LanguageContext.GetScriptLanguageEntry("insufficient_shards_verbose_text"),
									 NotificationStyle.Attention, NotificationBoxDisplayType.DecisionNotification, NotificationButtonStyle.DefaultButtonOk);
				return;
			}

			SetCurrency();
			// The spinner disables the buy and cancel buttons until a received or failed event
			// turns it off.
			EnableSpinner();
			BuyItemTask task = new BuyItemTask(TeleportPanel.teleportItemTag);
			if (task.Execute())
			{
				// Handlers are attached only when Execute reports that the request was sent.
				task.RequestReceivedEvent += OnReceivedBuyEvent;
				task.RequestFailedEvent += OnFailedBuyEvent;
			}
		});
	}

	private void OnFailedBuyEvent(object sender, EventArgs e)
	{
		DisableSpinner();

		// Any sender that is not a NetCommandRequest only hides the spinner, with no message.
		// Otherwise the request's error code selects the text shown.
		NetCommandRequest request = sender as NetCommandRequest;

		if (request == null)
		{
			return;
		}
		String titleText = LanguageContext.GetScriptLanguageEntry("error_text");
		String messageText = ErrorDescriptions.Instance.Get(request.Error);
		NotificationBox.Show(titleText, messageText,
							 NotificationStyle.Attention, NotificationBoxDisplayType.DecisionNotification, NotificationButtonStyle.DefaultButtonOk);
	}

	private void OnReceivedBuyEvent(object sender, EventArgs e)
	{
		DisableSpinner();
		// Goes straight to the teleport without a second warning, since the march warning was
		// already handled before buying.
		DoTeleportButtonClick();
	}

	private void EnableSpinner()
	{
		buySpinner.gameObject.SetActive(true);
		shardBuyButton.interactable = false;
		cancelButton.interactable = false;
	}

	private void DisableSpinner()
	{
		buySpinner.gameObject.SetActive(false);
		shardBuyButton.interactable = true;
		cancelButton.interactable = true;
	}

	/// <summary>
	/// The action runs at once when no marching march targets the home city; otherwise only the
	/// Button1Result answer runs it. With no GameScene or no home city, the action never runs.
	/// </summary>
	private void TryIncomingMarchWarning(System.Action action)
	{
		GameScene gameScene = GameScene.Get();
		if (gameScene != null)
		{
			City homeCity = Player.GetCurrentHome();
			if (homeCity != null)
			{
				WorldMapMarch march = gameScene.worldMapController.marchController.GetMarchByDestination(homeCity.X, homeCity.Y, MarchStage.Marching);

				if (march != null)
				{
					NotificationBox notification = NotificationBox.Show(LanguageContext.GetScriptLanguageEntry(incomingMarchTitle),
																		LanguageContext.GetScriptLanguageEntry(incomingMarchMessage),
																		NotificationStyle.Attention,
																		NotificationButtonStyle.DefaultButtonCancel,
																		NotificationButtonStyle.DefaultButtonOk);
					notification.ResultEvent += (messageBox, messageBoxResult) =>
					{
						if (messageBoxResult == NotificationBoxResult.Button1Result)
						{
							action();
						}
					};
				}
				else
				{
					action();
				}
			}
		}
	}

	public void OnTeleportButtonClick()
	{
		TryIncomingMarchWarning(DoTeleportButtonClick);
	}

	private void DoTeleportButtonClick()
	{
		Player player = Player.GetCurrentPlayer();

		WorldMapUtils.TeleportValidation validity = WorldMapUtils.IsTeleportDestinationValid(player, this.x, this.y, this.realmId);
		// Any invalid destination returns silently, without a notification.
		if (validity != WorldMapUtils.TeleportValidation.Valid)
		{
			return;
		}

		string teleportItemSubtype = GetTeleportItemSubtype();

		// Null means no usable teleport item is owned.
		if (teleportItemSubtype == null)
		{
			NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"), LanguageContext.GetScriptLanguageEntry("teleport_item"),
								 NotificationStyle.Attention, NotificationBoxDisplayType.DecisionNotification, NotificationButtonStyle.DefaultButtonOk);
			return;
		}

		BaseTask task = new CityTeleportTask(teleportItemSubtype, x, y, this.realmId);

		if (!task.Execute())
		{
			LogUtils.LogWarning("Failed to teleport");
		}
		else
		{
			task.RequestReceivedEvent += OnTeleportSuccess;
			// The window closes as soon as the request is sent. OnTeleportSuccess calls Close
			// again when the reply arrives.
			ActivityManager.Close();
		}
	}

	private void OnTeleportSuccess(object sender, EventArgs e)
	{
		ActivityManager.Close();
	}

	private string GetTeleportItemSubtype()
	{
		Player player = Player.GetCurrentPlayer();
		// Returns the first owned item in Item.TeleportItems order. "city_teleport_newbie" is
		// passed over once the headquarters level reaches Realm.GetMaxCrossRealmLevel(), so a
		// later item is tried instead.
		for (int i = 0; i < Item.TeleportItems.Length; i++)
		{
			String teleportItem = Item.TeleportItems[i];
			if (player.Inventory.HasItem(teleportItem))
			{
				if (teleportItem.Equals("city_teleport_newbie"))
				{
					City city = player.GetHome();
					// Uses the home city directly, so it expects the player to have one when a
					// newbie item is owned.
					Structure hq = city.GetStructureByBuildingType(StructureType.Headquarters);

					if (hq != null && (hq.Level >= Realm.GetMaxCrossRealmLevel()))
					{
						continue;
					}
				}
				return teleportItem;
			}
		}
		return null;
	}

	private void ErrorNotification(string titleTag, string messageTag)
	{
		NotificationBox.Show(LanguageContext.GetScriptLanguageEntry(titleTag), LanguageContext.GetScriptLanguageEntry(messageTag),
							 NotificationStyle.Error, NotificationButtonStyle.DefaultButtonOk);
	}
	private void SetCurrency()
	{
		String currencyKey = EnumUtils.GetCurrencyKey(Currency.PremiumCurrency);

		Currency c = Player.GetCurrentPlayer().CurrencySet.Get(currencyKey);
		// A missing currency entry is shown as 0.
		long amount = 0;

		if (c != null)
		{
			amount = c.Quantity;
		}

		premiumCurrency.text = CostUtils.LargeValueFormat(amount);
	}

	#region WindowPanel Overrides

	public override bool BlockInput()
	{
		return true;
	}

	public override bool DarkBlur()
	{
		return true;
	}

	#endregion
}
