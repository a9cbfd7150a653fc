/*
 * Runs the player rename window: it checks a new name typed into a custom input field and sends
 * rename or purchase tasks to the server. It also keeps the use and buy buttons styled to match
 * whether a rename item is owned, whether its cost is covered and whether the name passes
 * validation. Ending an edit starts a server name check, and its result feeds back into the input
 * and the buttons. Each OnEnable re-binds the button click listeners and each OnDisable strips
 * them, so the two must stay paired.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Utils;
using MeltaTro.Data;
using MeltaTro.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerRenamePanel : WindowPanel {
    public Text panelHeaderText;
    /// <summary>
    /// Each Translate attribute pairs the localization key below it with its default English text.
    /// </summary>
    [Translate("Current Name:")]
	public const string currentName = "player_rename_current_name";
    public Text playerCurrentName;
    public InputFieldCustomised playerNameInput;
    [Translate("Rename")]
	public const string rename = "player_rename_rename";
    public PlayerRenameItem renamePanel;
    [Translate("You do not have the funds to purchase a player rename.")]
	public const string insufficientFundsRename = "rename_player_insufficient_funds";
    public LitePanel notEnoughMoneyLitePanel;
    public LitePanel unchangedDetailsLitePanel;
    public LitePanel invalidNameLitePanel;
    public LitePanel uniqueNameLitePanel;
    public LitePanel permittedNameLitePanel;
    private void Start() {
        // Every keystroke restyles the buttons, and finishing an edit asks the server to check the
        // name.
        playerNameInput.onValueChanged.AddListener(delegate (string args) {
            OnValueChange();
        });
        playerNameInput.onEndEdit.AddListener(delegate (string args) {
            UniqueNameCheck(args);
        });
    }
    /// <summary>
    /// UpdateRenameData must run before UpdateButtonAppearance, because UpdateButtonAppearance
    /// reads renamePanel.Item and UpdateRenameData is what sets it.
    /// </summary>
    private void OnEnable() {
        SetUpPanelHeader();
        UpdateRenameData();
        UpdateButtonAppearance();
        playerCurrentName.text = LanguageContext.GetScriptLanguageEntry(currentName) + " <color=white>" + Player.GetCurrentPlayer().Name + "</color>";
    }
    /// <summary>
    /// Removes every listener from both buttons, including those UpdateRenameData added. Without
    /// this, reopening the panel would make one click fire a rename or purchase more than once.
    /// </summary>
    private void OnDisable() {
        renamePanel.buyItemRenameButton.onClick.RemoveAllListeners();
        renamePanel.useItemRenameButton.onClick.RemoveAllListeners();
    }
    private bool IsFieldUnchanged() {
        // Exact, case-sensitive comparison with the player's current name.
        return playerNameInput.text.Equals(Player.GetCurrentPlayer().Name);
    }
    private void OnValueChange() {
        UpdateButtonAppearance();
    }
    /// <summary>
    /// Owning at least one rename item can enable only the use button. Otherwise only the buy
    /// button can change: it turns GreenActive when the first listed cost is met and the name
    /// validates, and DisabledActive when either fails. The use button is Disabled whenever the
    /// name fails Validate or there is no current player.
    /// </summary>
    private void UpdateButtonAppearance() {
        if (renamePanel.Item.Quantity >= 1) {
            if (Player.GetCurrentPlayer() != null && playerNameInput.Validate()) {
                ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, renamePanel.useItemRenameButton);
                ButtonUtils.ChangeButtonType(ButtonType.Disabled, renamePanel.buyItemRenameButton);
            } else {
                ButtonUtils.ChangeButtonType(ButtonType.Disabled, renamePanel.useItemRenameButton);
                ButtonUtils.ChangeButtonType(ButtonType.Disabled, renamePanel.buyItemRenameButton);
            }
        } else {
            bool chequeCostCovered = renamePanel.Item.GetCosts()[0].CheckCostMet(Player.GetCurrentPlayer());
            if (chequeCostCovered && Player.GetCurrentPlayer() != null && playerNameInput.Validate()) {
                ButtonUtils.ChangeButtonType(ButtonType.Disabled, renamePanel.useItemRenameButton);
                ButtonUtils.ChangeButtonType(ButtonType.GreenActive, renamePanel.buyItemRenameButton);
            } else {
                ButtonUtils.ChangeButtonType(ButtonType.Disabled, renamePanel.useItemRenameButton);
                ButtonUtils.ChangeButtonType(ButtonType.DisabledActive, renamePanel.buyItemRenameButton);
            }
        }
    }
    /// <summary>
    /// Checks run in a fixed order and stop at the first failure, so exactly one lite panel is
    /// shown. The order is funds, then unchanged name, uniqueness, permitted name and general
    /// validation. The funds check fails only when the costs are unmet and no item is owned. Unlike
    /// UpdateButtonAppearance, it tests every cost, not just the first.
    /// </summary>
    private bool ValidateButtonProgress() {
        if (!renamePanel.Item.GetCosts().CheckCostsMet(Player.GetCurrentPlayer()) && (renamePanel.Item.Quantity <= 0)) {
            notEnoughMoneyLitePanel.gameObject.SetActive(true);
            return false;
        }
        if (IsFieldUnchanged()) {
            unchangedDetailsLitePanel.gameObject.SetActive(true);
            return false;
        }
        if (!playerNameInput.IsUnique()) {
            uniqueNameLitePanel.gameObject.SetActive(true);
            return false;
        }
        if (!playerNameInput.IsPermitted()) {
            permittedNameLitePanel.gameObject.SetActive(true);
            return false;
        }
        if (!playerNameInput.Validate()) {
            invalidNameLitePanel.gameObject.SetActive(true);
            return false;
        }
        return true;
    }
    /// <summary>
    /// Checks the input field's current content rather than the argument. On failure the buttons
    /// are restyled and no server check is sent.
    /// </summary>
    private bool ValidateName(string newName) {
        if (!playerNameInput.Validate()) {
            UpdateButtonAppearance();
            return false;
        }
        return true;
    }
    private void UniqueNameCheck(string newName) {
        if (!ValidateName(newName)) {
            return;
        }
        // Only when the task starts are the results subscribed, both buttons disabled and the
        // input told that a check is pending. OnResultsReceived later restores the buttons through
        // UpdateButtonAppearance.
        PlayerCheckNameTask uniqueCheck = new PlayerCheckNameTask(newName);
        if (uniqueCheck.Execute()) {
            uniqueCheck.ResultsReceived += new EventHandler(OnResultsReceived);
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, renamePanel.useItemRenameButton);
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, renamePanel.buyItemRenameButton);
            playerNameInput.OnEndEditTaskStart();
        }
    }
    private void OnResultsReceived(object sender, EventArgs e) {
        // The event args are read as UniqueNameCheckEventArgs, and their Exists and Filtered
        // values are passed to the input field before the buttons are restyled.
        UniqueNameCheckEventArgs arguments = e as UniqueNameCheckEventArgs;
        playerNameInput.OnEndEditTaskReturn(arguments.Exists, arguments.Filtered);
        UpdateButtonAppearance();
    }
    private void SetUpPanelHeader() {
        Player player = Player.GetCurrentPlayer();
        panelHeaderText.text = LanguageContext.GetScriptLanguageEntry(rename) + " " + player.GetName();
    }
    /// <summary>
    /// Prefers the rename item from the inventory. If the player has none, the item mold is cast to
    /// Item so the panel still has costs and a subtype for buying. The listeners capture this item,
    /// so they are re-added on each enable after OnDisable clears them.
    /// </summary>
    public void UpdateRenameData() {
        //get rename item
        Player player = Player.GetCurrentPlayer();
        Item item = player.Inventory.Get("player_rename");
        if (item == null) {
            item = (Item)MoldManager.Get().GetMold<ItemMold>("player_rename");
        }
        renamePanel.buyItemRenameButton.onClick.AddListener(() => OnBuyRenameButtonClick(renamePanel, renamePanel.currentRenameItems));
        renamePanel.useItemRenameButton.onClick.AddListener(() => OnUseRenameButton(item));
        renamePanel.Item = item;
    }
    /// <summary>
    /// Validates first. The success and failure handlers are attached before Execute, and the use
    /// button is switched to DisabledActive while the request is pending.
    /// </summary>
    private void OnUseRenameButton(Item item) {
        if (!ValidateButtonProgress()) {
            return;
        }
        UseItemTask usePlayerRename = CreateRenameTask();
        usePlayerRename.RequestReceivedEvent += new EventHandler(RenameSuccess);
        usePlayerRename.RequestFailedEvent += new EventHandler(RenameFailed);
        if (usePlayerRename.Execute()) {
            SetRenameButtons(false);
        } else {
            LogUtils.LogWarning("Failed to use item: " + item.Name);
        }
    }
    private void SetRenameButtons(bool enabled) {
        ButtonUtils.ChangeButtonType(enabled ? ButtonType.PrimaryActive : ButtonType.DisabledActive, renamePanel.useItemRenameButton);
    }
    /// <summary>
    /// After a successful rename the button is restored, the item state refreshed, the field
    /// cleared and the window left with ActivityManager.Back.
    /// </summary>
    private void RenameSuccess(object sender, EventArgs e) {
        SetRenameButtons(true);
        renamePanel.UpdateState();
        playerNameInput.text = string.Empty;
        ActivityManager.Back();
        SoundManager.instance.PlayItemUsePressSFX();
    }
    /// <summary>
    /// The sender is read as the failed NetCommandRequest. Desynced requests and internal server
    /// errors get no dialog, while any other error shows its description; the error sound plays in
    /// every case.
    /// </summary>
    private void RenameFailed(object sender, EventArgs e) {
        SetRenameButtons(true);
        NetCommandRequest request = sender as NetCommandRequest;
        renamePanel.UpdateState();
        playerNameInput.text = string.Empty;
        if (request.IsDesynced || request.Error == BelsaNex.ClientFramework.Net.Common.Error.InternalServerError) {
            // no error message when desynced
        } else {
            // non-desynced errors
            NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"), ErrorDescriptions.Instance.Get(request.Error), NotificationStyle.Error, BelsaNex.ClientUnity.UI.NotificationBoxDisplayType.Window, NotificationButtonStyle.DefaultButtonOk);
        }
        SoundManager.instance.PlayErrorSFX();
    }
    private UseItemTask CreateRenameTask() {
        string newName = playerNameInput.text;
        UseItemTask renameTask = new PlayerRenameTask(newName);
        return renameTask;
    }
    /// <summary>
    /// A purchase passes the same gates as a rename, so even buying needs a valid, changed name.
    /// When Execute does not start, an insufficient-funds notice and the error sound follow.
    /// </summary>
    public void OnBuyRenameButtonClick(PlayerRenameItem item, Text itemNumHave) {
        if (ValidateButtonProgress()) {
            BaseTask itemPurchase = new BuyItemTask(item.Item.Subtype, 0);
            if (itemPurchase.Execute()) {
                item.UpdateState();
                UpdateButtonAppearance();
            } else {
                LogUtils.LogWarning("Failed to buy item: " + item.Item.Name);
                NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("insufficient_funds"), LanguageContext.GetScriptLanguageEntry(insufficientFundsRename), NotificationStyle.Attention, BelsaNex.ClientUnity.UI.NotificationBoxDisplayType.Window, NotificationButtonStyle.DefaultButtonOk);
                SoundManager.instance.PlayErrorSFX();
            }
        }
    }
    public void OnBackButton() {
        ActivityManager.Back();
    }
    public void OnCloseButton() {
        ActivityManager.Close(true);
    }
    public override bool BlockInput() {
        return true;
    }
    /// <summary>
    /// Returns only the premium currency HUD panel as the main HUD object that overlaps this
    /// window's background.
    /// </summary>
    public override GameObject[] GetMainHudBGOverlapObjects() {
        var uiController = UIController.GetUIController();
        MainHUDPanel mainHud = uiController.mainHudPanel;
        GameObject[] mainHudObjects = {
            mainHud.premiumCurrencyHUDPanel.gameObject
        };
        return mainHudObjects;
    }
}
