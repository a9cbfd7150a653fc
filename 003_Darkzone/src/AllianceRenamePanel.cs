/*
 * Lets an alliance member change the alliance name and tag, either by using an owned rename item
 * or by buying one first. On enable it loads the rename item from the player's inventory, or from
 * the item template when none is owned, then refreshes the item display and the two buttons. The
 * first keystroke in either field disables both buttons. Ending an edit starts a server uniqueness
 * check, and its result re-enables the buttons through UpdateButtonAppearance. A click first runs
 * ValidateButtonProgress, which opens the warning panel for the first check that fails, then sends
 * the rename task and waits for its success or failure event.
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.UI;
using System;
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Data;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;

using MeltaTro.Utils;
using MeltaTro.UI;

using UnityEngine;
using UnityEngine.UI;

public class AllianceRenamePanel : WindowPanel
{
    public Text panelHeaderText;

    public InputFieldCustomised allianceNameInput;
    public InputFieldCustomised allianceTagInput;
    /// <summary>
    /// Shows the rename item's state and owns the buy and use buttons that every method here
    /// switches between types.
    /// </summary>
    public TextChangeItem renamePanel;

    public LitePanel invalidNameLitePanel;
    public LitePanel invalidTagLitePanel;
    public LitePanel unchangedDetailsLitePanel;
    public LitePanel notEnoughMoneyLitePanel;
    public LitePanel notUniqueNameLitePanel;
    public LitePanel notUniqueTagLitePanel;
    public LitePanel notPermittedNameLitePanel;
    public LitePanel notPermittedTagLitePanel;

    /// <summary>
    /// Set only by UpdateItem: the inventory entry when the player owns one, otherwise the item
    /// template cast to Item.
    /// </summary>
    private Item cachedItem;
    /// <summary>
    /// The same key is used for the inventory lookup and the template lookup, so both resolve to
    /// the same kind of item.
    /// </summary>
    private const string itemSubtype = "alliance_rename";

    [Translate("You do not have the funds to purchase an alliance rename.")]
    public const string insufficientFundsRename = "insufficient_funds_alliance_rename";

    [Translate("Invalid Alliance Name")]
    public const string invalidAllianceName = "invalid_alliance_name";

    [Translate("Invalid Alliance Tag")]
    public const string invalidAllianceTag = "invalid_alliance_tag";

    /// <summary>
    /// Set true by the first keystroke so the buttons are disabled once per edit; only the two
    /// check-result handlers clear it, so the early-return paths of the end-edit handlers leave it
    /// true.
    /// </summary>
    private bool updating;

    void Start()
    {
        // Registered once for the component's lifetime, unlike the button listeners, which are
        // added and removed on each enable and disable.
        allianceNameInput.onValueChanged.AddListener(delegate (string args) { OnNameValueChange(); });
        allianceTagInput.onValueChanged.AddListener(delegate (string args) { OnTagValueChange(); });
        allianceNameInput.onEndEdit.AddListener(delegate (string args) { NameOnEndEdit(args); });
        allianceTagInput.onEndEdit.AddListener(delegate (string args) { TagOnEndEdit(args); });
    }
    
    void OnEnable()
    {
        UpdateItem();
        // UpdateRenameData calls UpdateItem again, so the inventory is read twice on enable.
        UpdateRenameData();
        UpdateButtonAppearance();

        // Paired with the RemoveListener calls in OnDisable so that reopening the panel doesn't
        // register the handlers twice.
        renamePanel.buyItemButton.onClick.AddListener(OnBuyRenameButtonClick);
        renamePanel.useItemButton.onClick.AddListener(OnUseRenameButton);
        // Cleared after the buttons are set, so each opening starts with empty fields, which
        // AreFieldsUnchanged counts as unchanged.
        allianceNameInput.text = string.Empty;
        allianceTagInput.text = string.Empty;
    }

    Item UpdateItem()
    {
        Player player = Player.GetCurrentPlayer();
        cachedItem = player.Inventory.Get(itemSubtype);
        if(cachedItem == null)
        {
            cachedItem = (Item) MoldManager.Get().GetMold<ItemMold>(itemSubtype);
        }
        return cachedItem;
    }
	
    void OnDisable()
    {
        renamePanel.buyItemButton.onClick.RemoveListener(OnBuyRenameButtonClick);
        renamePanel.useItemButton.onClick.RemoveListener(OnUseRenameButton);
    }

    public void UpdateRenameData()
    {
        renamePanel.UpdateState(UpdateItem());
    }

    /// <summary>
    /// A field counts as unchanged when it is empty or equals the current value under
    /// case-sensitive ordinal comparison. Example: current name "Wolves", input "Wolves", tag input
    /// empty gives true; input "wolves" gives false.
    /// </summary>
    bool AreFieldsUnchanged(string allianceName, string allianceTag)
    {
        bool tagNotChanged = allianceTagInput.text.Equals(allianceTag) || string.IsNullOrEmpty(allianceTagInput.text);
        bool nameNotChanged = allianceNameInput.text.Equals(allianceName) || string.IsNullOrEmpty(allianceNameInput.text);
        return tagNotChanged && nameNotChanged;
    }

    /// <summary>
    /// Only the first change after a check result does anything, because updating stays true until
    /// OnTagResultsReceived or OnNameResultsReceived clears it.
    /// </summary>
    void OnTagValueChange()
    {
        if (!updating)
        {
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, renamePanel.useItemButton);
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, renamePanel.buyItemButton);
            updating = true;
        }
    }

    void OnNameValueChange()
    {
        if (!updating)
        {
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, renamePanel.useItemButton);
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, renamePanel.buyItemButton);
            updating = true;
        }
    }

    /// <summary>
    /// Both buttons become DisabledActive when the input is unchanged or fails local validation.
    /// Otherwise use is Primary and buy is Green. After that, buy alone is forced to DisabledActive
    /// when the first cost entry of GetCosts(0) can't be met for one unit, even if the input is
    /// valid.
    /// </summary>
    void UpdateButtonAppearance()
    {
        Item rename = cachedItem != null ? cachedItem : UpdateItem();
        bool costMet = rename.GetCosts(0)[0].CheckCostMet(Player.GetCurrentPlayer(), 1);
        Alliance playersAlliance = GetAlliance();
        bool validName = allianceNameInput.Validate();
        bool validTag = allianceTagInput.Validate();
        // With no alliance, for example when there is no session, only the Validate results decide
        // the button state.
        if ((playersAlliance != null && AreFieldsUnchanged(playersAlliance.Name, playersAlliance.Tag)) || (!validName || !validTag))
        {
            ButtonUtils.ChangeButtonType(ButtonType.DisabledActive, renamePanel.useItemButton);
            ButtonUtils.ChangeButtonType(ButtonType.DisabledActive, renamePanel.buyItemButton);
        }
        else
        {
            ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, renamePanel.useItemButton);
            ButtonUtils.ChangeButtonType(ButtonType.GreenActive, renamePanel.buyItemButton);
        }
        if (!costMet)
        {
            ButtonUtils.ChangeButtonType(ButtonType.DisabledActive, renamePanel.buyItemButton);
        }
    }

    /// <summary>
    /// Checks run in a fixed order: name uniqueness, tag uniqueness, name permitted, tag permitted,
    /// funds, unchanged details, name validity, tag validity. Only the panel for the first failure
    /// opens.
    /// </summary>
    bool ValidateButtonProgress()
    {
        if(!allianceNameInput.IsUnique())
        {
            notUniqueNameLitePanel.gameObject.SetActive(true);
            return false;
        }
        else if(!allianceTagInput.IsUnique())
        {
            notUniqueTagLitePanel.gameObject.SetActive(true);
            return false;
        }
        else if(!allianceNameInput.IsPermitted())
        {
            notPermittedNameLitePanel.gameObject.SetActive(true);
            return false;
        }
        else if(!allianceTagInput.IsPermitted())
        {
            notPermittedTagLitePanel.gameObject.SetActive(true);
            return false;
        }
        Item rename = cachedItem != null ? cachedItem : UpdateItem();
        // Fails only when the costs can't be met and no item is owned. Example: Quantity 1 with no
        // funds passes, because the owned item can be used.
        if (!CostExtensions.CheckCostsMet(rename.GetCosts(0), Player.GetCurrentPlayer()) && rename.Quantity <= 0)
        {
            notEnoughMoneyLitePanel.gameObject.SetActive(true);
            return false;
        }
         
        Alliance playersAlliance = GetAlliance();
        if (playersAlliance != null && AreFieldsUnchanged(playersAlliance.Name, playersAlliance.Tag))
        {
            unchangedDetailsLitePanel.gameObject.SetActive(true);
            return false;
        }
        else if (!allianceNameInput.Validate())
        {
            invalidNameLitePanel.gameObject.SetActive(true);
            return false;
        }
        else if (!allianceTagInput.Validate())
        {
            invalidTagLitePanel.gameObject.SetActive(true);
            return false;
        }
        return true;
    }


    /// <summary>
    /// Returns null only when there is no session. Otherwise it returns whatever the cached
    /// container for the player's alliance id gives back.
    /// </summary>
    Alliance GetAlliance()
    {
        Player player = Player.GetCurrentPlayer();
        GameSession session = GameSession.GetCurrentSession();
        if (session != null)
        {
            AllianceContainer container = session.GetAllianceSystemCache().GetContainer(player.allianceUID.GetUniqueId());
            Alliance playersAlliance = container.LookupAlliance();
            return playersAlliance;
        }
        return null;
    }

    /// <summary>
    /// Empty fields are replaced by the alliance's current values, so only the edited part changes.
    /// Example: name "Ravens" with an empty tag sends "Ravens" together with the current tag. The
    /// result handlers are attached only after Execute returns true.
    /// </summary>
    void OnUseRenameButton()
    {
        if (!ValidateButtonProgress())
        {
            return;
        }

        Alliance playersAlliance = GetAlliance();
        if(playersAlliance != null)
        {
            // use (newly validated) given name to proceed with the renaming of playersAlliance
            string nameToUse = string.IsNullOrEmpty(allianceNameInput.text) ? playersAlliance.Name : allianceNameInput.text;
            string tagToUse = string.IsNullOrEmpty(allianceTagInput.text) ? playersAlliance.Tag : allianceTagInput.text;
            BaseTask task = new UseAllianceRenameTask(playersAlliance, cachedItem, nameToUse, tagToUse);
            if (task.Execute())
            {
                task.RequestReceivedEvent += RenameSuccess;
                task.RequestFailedEvent += RenameFailed;
                SetButtons(false);
            }
            else
            {
                LogUtils.LogWarning("Failed to execute name change to: " + allianceNameInput.text);
            }
        }
    }

    /// <summary>
    /// false sets both buttons InActive while a request is pending; true restores Primary and Green
    /// without rechecking validity or cost.
    /// </summary>
    void SetButtons(bool enabled)
    {
        ButtonUtils.ChangeButtonType(enabled ? ButtonType.PrimaryActive : ButtonType.InActive, renamePanel.useItemButton);
        ButtonUtils.ChangeButtonType(enabled ? ButtonType.GreenActive : ButtonType.InActive, renamePanel.buyItemButton);
    }

    /// <summary>
    /// Clears the inputs and returns to the previous activity once the server accepts the rename.
    /// </summary>
    void RenameSuccess(object sender, EventArgs e)
    {      
        SetButtons(true);
        allianceNameInput.text = string.Empty;
        allianceTagInput.text = string.Empty;

        ActivityManager.Back();
    }

    /// <summary>
    /// Retryable errors on a request that isn't desynced return at once, leaving the buttons
    /// inactive. Any other failure restores the buttons, reloads the item and clears the inputs.
    /// The error box is skipped for desyncs and cancellations, and the error sound always plays.
    /// </summary>
    void RenameFailed(object sender, EventArgs e)
    {
        NetCommandRequest request = sender as NetCommandRequest;

        if (!request.IsDesynced && ErrorUtils.IsRetryError(request.Error))
        {
            return;
        }

        SetButtons(true);
        UpdateItem();
        UpdateRenameData();
        allianceNameInput.text = string.Empty;
        allianceTagInput.text = string.Empty;

        if (!request.IsDesynced && request.Error != BelsaNex.ClientFramework.Net.Common.Error.SERVER_REQUEST_CANCELLED)
        {
            NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"), ErrorDescriptions.Instance.Get(request.Error), NotificationStyle.Error, NotificationBoxDisplayType.Ok, new NotificationButtonStyle[] { NotificationButtonStyle.DefaultButtonOk });
        }


        SoundManager.instance.PlayErrorSFX();
    }

    /// <summary>
    /// Once the buy task starts, the rename is sent straight away through OnUseRenameButton without
    /// waiting for the buy response; that call runs ValidateButtonProgress a second time.
    /// </summary>
    public void OnBuyRenameButtonClick()
    {
        if (!ValidateButtonProgress())
        {
            return;
        }
        BaseTask task = new BuyItemTask(cachedItem);
        if (task.Execute())
        {
            SetButtons(false);
            OnUseRenameButton();
            SoundManager.instance.PlayBuyPressSFX();
        }
        else
        {
            SoundManager.instance.PlayErrorSFX();
        }
    }

    
    /// <summary>
    /// Skips the server check when the name is empty, matches the current name or fails local
    /// validation, and only refreshes the buttons. Otherwise it disables the buttons until
    /// OnNameResultsReceived runs.
    /// </summary>
    void NameOnEndEdit(string newName)
    {
        Alliance playersAlliance = GetAlliance();
        if (string.IsNullOrEmpty(newName) || playersAlliance.Name.Equals(newName) || !allianceNameInput.Validate())
        {
            UpdateButtonAppearance();
            return;
        }
        AllianceCheckNameTask task = new AllianceCheckNameTask(newName);
        if(task.Execute())
        {
            task.ResultsReceived += OnNameResultsReceived;
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, renamePanel.useItemButton);
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, renamePanel.buyItemButton);
            allianceNameInput.OnEndEditTaskStart();
        }
    }

    /// <summary>
    /// Passes the server's Exists and Filtered flags to the input, clears updating, then recomputes
    /// the buttons with the new state.
    /// </summary>
    void OnNameResultsReceived(object sender, EventArgs e)
    {
        UniqueNameCheckEventArgs args = e as UniqueNameCheckEventArgs;
        updating = false;
        allianceNameInput.OnEndEditTaskReturn(args.Exists, args.Filtered);
        UpdateButtonAppearance();
    }
    
    /// <summary>
    /// Mirrors NameOnEndEdit for the tag field, comparing against the alliance's current tag and
    /// checking it with AllianceCheckTagTask.
    /// </summary>
    void TagOnEndEdit(string newTag)
    {
        Alliance playersAlliance = GetAlliance();
        if (string.IsNullOrEmpty(newTag) || playersAlliance.Tag.Equals(newTag) || !allianceTagInput.Validate())
        {
            UpdateButtonAppearance();
            return;
        }
        AllianceCheckTagTask task = new AllianceCheckTagTask(newTag);
        if (task.Execute())
        {
            task.ResultsReceived += OnTagResultsReceived;
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, renamePanel.useItemButton);
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, renamePanel.buyItemButton);
            allianceTagInput.OnEndEditTaskStart();
        }
    }

    void OnTagResultsReceived(object sender, EventArgs e)
    {
        UniqueNameCheckEventArgs args = e as UniqueNameCheckEventArgs;
        updating = false;
        allianceTagInput.OnEndEditTaskReturn(args.Exists, args.Filtered);
        UpdateButtonAppearance();
    }

    /// <summary>
    /// Goes to the home activity, unlike OnBackButton, which returns one step.
    /// </summary>
    public void OnCloseButton()
    {
        ActivityManager.Home();
    }

    public void OnBackButton()
    {
        ActivityManager.Back();
    }

    public override bool BlockInput()
    {
        return true;
    }

}
