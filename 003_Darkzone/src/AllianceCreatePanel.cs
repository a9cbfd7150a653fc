/*
 * Checks the name and the tag with the server when editing ends, through check tasks whose results
 * go to the input fields. Create runs the checks in a fixed order, showing the lite panel of the
 * first failure, then sends AllianceCreateTask with the entered tag and name and the status and
 * icon fields. The create button stays disabled while the request is out and turns active again on
 * failure. A successful answer closes the window; a failed one shows the error unless the request
 * was desynced.
 */
using System;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.UI;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lets a player without an alliance found one: a name and a tag, each checked with the server
/// when editing ends, paid for with premium currency.
/// </summary>
public class AllianceCreatePanel : WindowPanel
{
    public InputFieldCustomised allianceNameInput;
    public InputFieldCustomised allianceTagInput;
    public Text costText;
    public Button createButton;

    public LitePanel invalidNameLitePanel;
    public LitePanel invalidTagLitePanel;
    public LitePanel notEnoughMoneyLitePanel;
    public LitePanel notUniqueNameLitePanel;
    public LitePanel notUniqueTagLitePanel;
    public LitePanel notPermittedNameLitePanel;
    public LitePanel notPermittedTagLitePanel;

    /// <summary>
    /// Sent unchanged with the create request; this panel only reads status and icon.
    /// </summary>
    public AllianceStatus status = AllianceStatus.Open;
    public int icon;

    void Start()
    {
        // Added once in Start for the component's lifetime, while the create listener is added in
        // OnEnable and removed in OnDisable.
        allianceNameInput.onEndEdit.AddListener(NameOnEndEdit);
        allianceTagInput.onEndEdit.AddListener(TagOnEndEdit);
    }

    void OnEnable()
    {
        createButton.onClick.AddListener(OnCreateButtonClick);
        allianceNameInput.text = string.Empty;
        allianceTagInput.text = string.Empty;
        costText.text = TextUtils.DisplayShortenedValue(AllianceUtils.GetAllianceCreateCost());
        // Reset to active because a request from an earlier opening may have left the button
        // disabled.
        ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, createButton);
    }

    void OnDisable()
    {
        createButton.onClick.RemoveListener(OnCreateButtonClick);
    }

    /// <summary>
    /// The checks run in order and only the first failure is shown: uniqueness, permitted words,
    /// format, then funds.
    /// </summary>
    bool ValidateCreate()
    {
        if (!allianceNameInput.IsUnique())
        {
            notUniqueNameLitePanel.gameObject.SetActive(true);
            return false;
        }
        if (!allianceTagInput.IsUnique())
        {
            notUniqueTagLitePanel.gameObject.SetActive(true);
            return false;
        }
        if (!allianceNameInput.IsPermitted())
        {
            notPermittedNameLitePanel.gameObject.SetActive(true);
            return false;
        }
        if (!allianceTagInput.IsPermitted())
        {
            notPermittedTagLitePanel.gameObject.SetActive(true);
            return false;
        }
        if (!Alliance.IsValidName(allianceNameInput.text))
        {
            invalidNameLitePanel.gameObject.SetActive(true);
            return false;
        }
        if (!Alliance.IsValidTag(allianceTagInput.text))
        {
            invalidTagLitePanel.gameObject.SetActive(true);
            return false;
        }
        Player player = Player.GetCurrentPlayer();
        // Funds are checked against the same cost the cost text shows, in premium currency.
        if (!player.CurrencySet.CanSubtract(EnumUtils.GetCurrencyKey(Currency.PremiumCurrency), AllianceUtils.GetAllianceCreateCost()))
        {
            notEnoughMoneyLitePanel.gameObject.SetActive(true);
            return false;
        }
        return true;
    }

    void OnCreateButtonClick()
    {
        if (!ValidateCreate())
        {
            // A failed check sends nothing; the lite panel and the error sound are the only
            // feedback.
            SoundManager.instance.PlayErrorSFX();
            return;
        }

        AllianceCreateTask task = new AllianceCreateTask(allianceTagInput.text, allianceNameInput.text, status, icon);
        if (task.Execute())
        {
            // The button stays disabled until the request fails or the window closes on success.
            task.RequestReceivedEvent += OnCreateSuccess;
            task.RequestFailedEvent += OnCreateFailed;
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, createButton);
        }
        else
        {
            // A task that could not be sent leaves the button active, so the player can try again.
            LogUtils.LogWarning("Failed to create alliance: " + allianceNameInput.text);
        }
    }

    void OnCreateSuccess(object sender, EventArgs e)
    {
        ActivityManager.Close(true);
    }

    void OnCreateFailed(object sender, EventArgs e)
    {
        NetCommandRequest request = sender as NetCommandRequest;
        // Turned active before any early return, so every failure lets the player retry.
        ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, createButton);
        // A sender that is no request, or a desynced request, gets no error box.
        if (request == null || request.IsDesynced)
        {
            return;
        }

        NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"), ErrorDescriptions.Instance.Get(request.Error));
        SoundManager.instance.PlayErrorSFX();
    }

    void NameOnEndEdit(string newName)
    {
        // Only a well-formed name is sent for the uniqueness check.
        if (!Alliance.IsValidName(newName))
        {
            return;
        }
        AllianceCheckNameTask task = new AllianceCheckNameTask(newName);
        // OnEndEditTaskStart is called only when the check was sent, so the field waits for a
        // result only then.
        if (task.Execute())
        {
            task.ResultsReceived += OnNameResultsReceived;
            allianceNameInput.OnEndEditTaskStart();
        }
    }

    void OnNameResultsReceived(object sender, EventArgs e)
    {
        UniqueNameCheckEventArgs args = e as UniqueNameCheckEventArgs;
        allianceNameInput.OnEndEditTaskReturn(args.Exists, args.Filtered);
    }

    void TagOnEndEdit(string newTag)
    {
        // As with the name, a malformed tag is not sent for the check.
        if (!Alliance.IsValidTag(newTag))
        {
            return;
        }
        AllianceCheckTagTask task = new AllianceCheckTagTask(newTag);
        // The tag check runs on its own task, so name and tag checks may be out at the same time.
        if (task.Execute())
        {
            task.ResultsReceived += OnTagResultsReceived;
            allianceTagInput.OnEndEditTaskStart();
        }
    }

    void OnTagResultsReceived(object sender, EventArgs e)
    {
        UniqueNameCheckEventArgs args = e as UniqueNameCheckEventArgs;
        allianceTagInput.OnEndEditTaskReturn(args.Exists, args.Filtered);
    }

    public void OnCloseButton()
    {
        ActivityManager.Close(true);
    }

    public override bool BlockInput()
    {
        return true;
    }
}
