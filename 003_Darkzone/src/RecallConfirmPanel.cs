/*
 * Confirm dialog for recalling a march, offering one of three recall paths depending on the march
 * state. A free recall is offered while marching if the march allows it. A location recall is
 * offered while interacting. Otherwise a marching march uses a recall item, with a buy panel when
 * the player has none. Each path sends the same RecallMarchTask, and buttonType records which
 * button started it so the matching spinner can be cleared. A successful recall closes the panel.
 * A purchase refreshes the in-progress section so the new item count and recall button appear.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.UI;
using MeltaTro.UI;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization.Translate;
using System;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientFramework.Net.Command;

public class RecallConfirmPanel : WindowPanel
{
	/// <summary>
	/// Inventory item tag and item mold key for a recall.
	/// </summary>
	public static string recallItemTag = "march_recall";

	[Translate("Recalls: ", false)]
	public static readonly string recallsAvailable = "recalls_available";
	
	/// <summary>
	/// Marks which button started the recall, so DisableSpinner can undo exactly what EnableSpinner
	/// did.
	/// </summary>
	enum recallButtonType{
		recall = 0,
		free,
		location
	}

	public Text inProgressText;
	public Text atLocationText;
	public Text freeRecallText;
	public Text haveValueText;
	public Button recallButton;
	public Button buyRecallButton;
	public Button freeRecallButton;
	public Button locationRecallButton;
	public Button closeButton;
	public GameObject buySpinner;
	public GameObject buyPanel;
	public GameObject recallSpinner;
	public GameObject freeSpinner;
	public GameObject locationRecallSpinner;
	
	March recallMarch;
	recallButtonType buttonType;
	
	/// <summary>
	/// Requires a non-null march; SetUpRecallPanel reads its flags right away.
	/// </summary>
	public void Init(March recallMarch)
	{
		this.recallMarch = recallMarch;
		SetUpRecallPanel();
	}

	private void SetUpRecallPanel()
	{
		// The free check comes before the plain marching check, so a free-recall march never shows
		// the item-based option.
		if (recallMarch.FreeRecall && recallMarch.Stage == MarchStage.Marching)
		{
			ShowInProgress(false);
			ShowAtLocation(false);
			ShowFreeRecall(true);
		}
		else if (recallMarch.Stage == MarchStage.Interacting)
		{
			ShowInProgress(false);
			ShowFreeRecall(false);
			ShowAtLocation(true);
		}
		else if (recallMarch.Stage == MarchStage.Marching)
		{
			ShowInProgress(true);
			ShowAtLocation(false);
			ShowFreeRecall(false);
		}
		else
		{
			// States other than marching or interacting only log; every section keeps whatever
			// visibility it already had.
			LogUtils.Log("Error : Deployment in invalid state!");
		}
	}

	void ShowInProgress(bool value)
	{
		inProgressText.gameObject.SetActive(value);
		
		if (value)
		{
			Player player = Player.GetCurrentPlayer();

			haveValueText.gameObject.SetActive(true);

			// Having any stack of the recall item shows its count and the recall button; no stack
			// hides the count and shows the buy panel.
			if (player.Inventory.Get(recallItemTag) != null)
			{
				int haveNum = player.Inventory.Get(recallItemTag).Quantity;
				haveValueText.text = LanguageContext.GetScriptLanguageEntry(recallsAvailable) + haveNum;
				haveValueText.color = TextUtils.mainColor;

				recallButton.gameObject.SetActive(true);
				buyPanel.gameObject.SetActive(false);
			}
			else
			{
				haveValueText.gameObject.SetActive(false);

				recallButton.gameObject.SetActive(false);
				buyPanel.gameObject.SetActive(true);
			}
		}
		else
		{
			haveValueText.gameObject.SetActive(false);

			recallButton.gameObject.SetActive(false);
			buyPanel.SetActive(false);
		}
	}

	void ShowAtLocation(bool value)
	{
		atLocationText.gameObject.SetActive(value);
		locationRecallButton.gameObject.SetActive(value);
	}

	void ShowFreeRecall(bool value)
	{
		freeRecallText.gameObject.SetActive(value);
		freeRecallButton.gameObject.SetActive(value);
	}

	public void OnRecallFreeButtonPress()
	{
		RecallMarch(recallButtonType.@free);
	}

	public void OnRecallLocationButtonPress()
	{
		RecallMarch(recallButtonType.location);
	}

	public void OnRecallButtonPress()
	{
		RecallMarch(recallButtonType.recall);
	}

	public void OnBuyRecallButtonPress()
	{
		Player player = Player.GetCurrentPlayer();
		long premiumCurrencyCost = 0;
		string currencyKey = Currency.PremiumCurrency.GetCurrencyKey();
		ItemMold recallItemMold = MoldManager.Get().GetMold<ItemMold>(recallItemTag);

		// Reads only the first cost of each cost entry. If several entries charge premium
		// currency, the last one found sets the price. If none do, the price stays 0.
		for (var i = 0; i < recallItemMold.item_costs.Length; i++)
		{
			var item_cost = recallItemMold.item_costs[i];
			CostMold cost = item_cost.costs[0];
			if (cost.target_subtype.Equals(currencyKey))
			{
				premiumCurrencyCost = cost.quantity;
			}
		}

		// Checked on the client before sending, so a shortfall shows a notice and no request.
		if (!player.CurrencySet.CanSubtract(currencyKey, premiumCurrencyCost))
		{
			NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("insufficient_funds"),
				LanguageContext.GetScriptLanguageEntry("insufficient_shards_verbose_text"),
				NotificationStyle.Attention,
				NotificationBoxDisplayType.ControlsLocked,
				NotificationButtonStyle.DefaultButtonOk);
			return;
		}

		EnableBuySpinner();

		BuyItemTask buyItemTask = new BuyItemTask(recallItemTag);

		if (buyItemTask.Execute())
		{
			buyItemTask.RequestReceivedEvent += OnReceivedEvent;
			buyItemTask.RequestFailedEvent += OnFailedEvent;
		}
	}

	/// <summary>
	/// After the purchase, the in-progress section is rebuilt so the new quantity and the recall
	/// button appear in place of the buy panel.
	/// </summary>
	void OnReceivedEvent(object sender, EventArgs e)
	{
		DisableBuySpinner();
		ShowInProgress(true);
	}

	void OnFailedEvent(object sender, EventArgs e)
	{
		DisableBuySpinner();

		// Only a NetCommandRequest sender carries an error code; other senders just clear the
		// spinner.
		NetCommandRequest request = sender as NetCommandRequest;
		if (request == null)
		{
			return;
		}

		// A cancel by the user is silent; other errors show a localized message.
		if (request.Error == BelsaNex.ClientFramework.Net.Common.Error.USER_CANCELED)
		{
			return;
		}

		string errorTitle = LanguageContext.GetScriptLanguageEntry("error_text");
		string errorDetail = ErrorDescriptions.Instance.Get(request.Error);
		NotificationBox.Show(errorTitle, errorDetail, NotificationStyle.Attention, NotificationBoxDisplayType.ControlsLocked, NotificationButtonStyle.DefaultButtonOk);
	}

	private void EnableBuySpinner()
	{
		buySpinner.SetActive(true);
		buyRecallButton.interactable = false;
		closeButton.interactable = false;
	}

	private void DisableBuySpinner()
	{
		buySpinner.SetActive(false);
		buyRecallButton.interactable = true;
		closeButton.interactable = true;
	}
	
	/// <summary>
	/// The spinner is shown only when Execute returns true; otherwise the button stays usable.
	/// </summary>
	void RecallMarch(recallButtonType type)
	{
		RecallMarchTask task = new RecallMarchTask(recallMarch);

		if (task.Execute())
		{
			task.RequestFailedEvent += OnRecallFailed;
			task.RequestReceivedEvent += OnRecallSucceeded;

			EnableSpinner(type);
		}
	}
	
	void EnableSpinner(recallButtonType buttonType)
	{
		this.buttonType = buttonType;
		
		if (buttonType == recallButtonType.free)
		{
			freeSpinner.SetActive(true);
			freeRecallButton.interactable = false;
			closeButton.interactable = false;
		}
		else if (buttonType == recallButtonType.location)
		{
			locationRecallSpinner.SetActive(true);
			locationRecallButton.interactable = false;
			closeButton.interactable = false;
		}
		else if (buttonType == recallButtonType.recall)
		{
			recallSpinner.SetActive(true);
			recallButton.interactable = false;
			closeButton.interactable = false;
		}
	}

	/// <summary>
	/// Keyed on the stored buttonType, since the failure and success callbacks do not say which
	/// button started the request.
	/// </summary>
	void DisableSpinner()
	{
		if (buttonType == recallButtonType.free)
		{
			freeSpinner.SetActive(false);
			freeRecallButton.interactable = true;
			closeButton.interactable = true;
		}
		else if (buttonType == recallButtonType.location)
		{
			locationRecallSpinner.SetActive(false);
			locationRecallButton.interactable = true;
			closeButton.interactable = true;
		}
		else if (buttonType == recallButtonType.recall)
		{
			recallSpinner.SetActive(false);
			recallButton.interactable = true;
			closeButton.interactable = true;
		}
	}

	void OnRecallFailed(object sender, EventArgs e)
	{
		DisableSpinner();

		NetCommandRequest request = sender as NetCommandRequest;
		if (request == null)
		{
			return;
		}

		if (request.Error == BelsaNex.ClientFramework.Net.Common.Error.USER_CANCELED)
		{
			return;
		}

		// Desynced requests and AssaultRecall_Invalid close the spinner with no message; all other
		// errors are shown.
		if (!request.IsDesynced && request.Error != BelsaNex.ClientFramework.Net.Common.Error.AssaultRecall_Invalid)
		{
			string errorTitle = LanguageContext.GetScriptLanguageEntry("error_text");
			string errorDetail = ErrorDescriptions.Instance.Get(request.Error);
			NotificationBox.Show(errorTitle, errorDetail, NotificationStyle.Attention, NotificationBoxDisplayType.ControlsLocked, NotificationButtonStyle.DefaultButtonOk);
		}
	}

	void OnRecallSucceeded(object sender, EventArgs e)
	{
		DisableSpinner();
		// Closes this panel after a successful recall.
		ActivityManager.Close(false);
	}

	public void CloseButton()
	{
		ActivityManager.Close();
	}

	public override bool BlockInput()
	{
		return true;
	}
}
