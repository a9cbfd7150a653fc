/*
 * Runs the march confirmation window. PopulatePanel stores the march and an optional rally, fills
 * the title, icon and deployment time, and hands the header and operation summary to the two
 * sub-panels. Confirming first warns if the march's staging time exceeds the rally's remaining
 * time, then executes a MarchTask; while a request is pending, a spinner shows, deploy and back
 * are disabled, and a 30-second coroutine reports network state if no reply clears it. Success
 * closes the activity, and failure restores the buttons and may show an error. A checkbox saved to
 * PlayerPrefs decides whether the map snaps to the created march.
 */
using UnityEngine;
using UnityEngine.UI;

using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Net;
using BelsaNex.ClientUnity.UI;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientFramework.Utils;
using MeltaTro.UI;
using MeltaTro.Data;
using System.Collections;

public class MarchConfirmPanel : WindowPanel
{
    public MarchConfirmHeaderPanel headerPanel;
    public MarchConfirmOperationPanel operationPanel;

    public Image marchIcon;

    [Translate("CONFIRM {0} DEPLOYMENT")]
    public static readonly string confirmMarchTextTag = "confirm_march_operation_text";
    public Text marchOperationText;

    public Image deploySpinner;

    public Button deployButton;
    public Text deployButtonLabel;
    public Button backButton;

    [Translate("Deployment Time: {0}")]
    public static readonly string marchTimeTextTag = "confirm_march_time_text";
    public Text marchTimeText;
    public Image marchTimeBuffIcon;

    public Button snapCheckbox;
    public Image snapCheckboxImage;
    public Text snapCheckboxLabel;
    public Sprite checkboxOn;
    public Sprite checkboxOff;

    /// <summary>
    /// Set only by PopulatePanel; the confirm handlers and UpdateDeployButtonLabel read it.
    /// </summary>
    private March march;
    private Rally rally;
    /// <summary>
    /// Holds the running spinner-timeout coroutine so a reply can stop it or another deploy can
    /// restart it.
    /// </summary>
    private Coroutine timeout;

    /// <summary>
    /// Stores 1 for snapping on and 0 for off; a missing key reads as 1.
    /// </summary>
    public const string SnapToDeployedMarchKey = "MarchConfirmPanel.snapToDeployedMarch";
    [Translate("Deployment Invalid : {0}")]
    public const string validationResult = "march_invalid_validation_result";
    [Translate("DEPLOY")]
    public static readonly string DeployLabel = "march_deploy_button";
    [Translate("JOIN RALLY")]
    public static readonly string RallyLabel = "march_rally_button";

    void Start()
    {
        snapCheckbox.onClick.AddListener(ToggleCheckbox);
    }

    /// <summary>
    /// Runs on every activation, so the checkbox reloads the saved preference and any unsaved
    /// toggle is discarded. The label update reads the march field, so it relies on a march already
    /// stored by PopulatePanel.
    /// </summary>
    void OnEnable()
    {
        InitCheckbox();
        UpdateDeployButtonLabel();
    }

    void OnDisable()
    {
        // This also stops the spinner timeout, so no network report fires while the window is
        // inactive.
        StopAllCoroutines();
    }

    public void PopulatePanel(March march, Rally rally = null)
    {
        this.march = march;
        this.rally = rally;

        MarchResources marchResources = ResourceManager.GetMarchResources();
        // The subtype stays null when nothing is at the destination, and GetIconForMarch receives
        // that null.
        string destinationLocationSubType = MarchValidationUtils.GetDestinationLocation(march) == null ? null : MarchValidationUtils.GetDestinationLocation(march).Subtype;
        marchIcon.sprite = marchResources.GetIconForMarch(march.Intent, destinationLocationSubType);

        string marchOperationString = LanguageContext.GetScriptLanguageEntry(confirmMarchTextTag);
        // The operation name, wrapped in a white color tag, fills the {0} slot of the localized
        // template.
        marchOperationText.text = string.Format(marchOperationString, "<color=white>" + MarchResources.GetOperationText(march.Intent) + "</color>");

        string marchTimeString = LanguageContext.GetScriptLanguageEntry(marchTimeTextTag);
        // If the template lookup returns null, the label is emptied instead of being formatted.
        marchTimeText.text = marchTimeString != null ? string.Format(marchTimeString, "<color=#9ad5feff>" + TimeUtils.GetTimeDurationText(march.GetStageTimeDuration()) + "</color>") : string.Empty;
        marchTimeBuffIcon.enabled = false;

        // Resets the spinner and the green deploy button so a reused window never opens in the
        // pending state.
        DisableSpinner();

        ButtonUtils.ChangeButtonType(ButtonType.SecondaryActive, backButton);

        headerPanel.Populate(march);
        operationPanel.Populate(march);
    }

    public void InitCheckbox()
    {
        // Defaults to 1, so a player who has never saved the preference sees the box checked.
        int snapDeployedMarchPref = PlayerPrefs.GetInt(SnapToDeployedMarchKey, 1);

        snapCheckboxImage.sprite = snapDeployedMarchPref == 1 ? checkboxOn : checkboxOff;
        snapCheckboxLabel.color = snapDeployedMarchPref == 1 ? Color.white : TextUtils.secondary1Color;
    }

    public void ToggleCheckbox()
    {
        // The checkbox state lives only in the sprite; this comparison is its source of truth
        // until SetCheckboxPref saves it.
        bool isOn = snapCheckboxImage.sprite == checkboxOn;
        snapCheckboxImage.sprite = isOn ? checkboxOff : checkboxOn;
        snapCheckboxLabel.color = isOn ? TextUtils.secondary1Color : Color.white;
    }

    public void SetCheckboxPref()
    {
        int val = snapCheckboxImage.sprite == checkboxOn ? 1 : 0;
        PlayerPrefs.SetInt(SnapToDeployedMarchKey, val);
    }

    public void OnBackButton()
    {
        ActivityManager.Back();
    }

    public void OnConfirmButton()
    {
        // For example, 60 remaining on the rally against a staging duration of 90 triggers the
        // warning; with no rally, deployment proceeds directly.
        if(rally != null && rally.GetTimeRemaining() < march.GetStageTimeDuration())
        {
            NotificationBox notification = NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("warning_text"),
                LanguageContext.GetScriptLanguageEntry("not_enough_time_text"),
                NotificationStyle.Attention,
                NotificationBoxDisplayType.YesNo,
                NotificationButtonStyle.DefaultButtonCancel,
                NotificationButtonStyle.DefaultButtonOk);
            notification.ResultEvent += (messageBox, result) =>
            {
                if(result == NotificationBoxResult.Yes)
                {
                    HandleMarchDeployClick();
                }
                else
                {
                    // Declining only resets the spinner state, and the window stays open.
                    DisableSpinner();
                }
            };
        }
        else
        {
            HandleMarchDeployClick();
        }
    }

    private void HandleMarchDeployClick()
    {
        // A true result from Execute leads to the pending state. On false no events are
        // subscribed, and validation is rerun to explain why.
        MarchTask marchTask = new MarchTask(march);

        if (marchTask.Execute())
        {
            EnableSpinner();
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, backButton);

            marchTask.RequestFailedEvent += OnMarchFailed;
            marchTask.RequestReceivedEvent += OnMarchSuccess;
            marchTask.OnMarchCreated += OnMarchCreated;
        }
        else
        {
            Player currentPlayer = Player.GetCurrentPlayer();
            // Validation is repeated only to get a reason to show; a SUCCESS result shows no
            // dialog.
            MarchValidationResult result = MarchValidationUtils.Validate(currentPlayer, march.GetStagingCity(), march, march.GetAppliedItem());
            if (result != MarchValidationResult.SUCCESS)
            {
                NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"),
                    string.Format(LanguageContext.GetScriptLanguageEntry(validationResult), ErrorDescriptions.Instance.GetClient(result)),
                    NotificationStyle.Error);
            }
        }

        // The preference is saved on every deploy attempt, whether or not the task executed;
        // OnMarchCreated reads it back.
        SetCheckboxPref();
    }

    private void OnMarchCreated(March march)
    {
        int snapDeployedMarchPref = PlayerPrefs.GetInt(SnapToDeployedMarchKey, 1);

        if (snapDeployedMarchPref == 1)
        {
            WorldMapController.Get().SnapToMarch(march);
        }
    }

    private void EnableSpinner()
    {
        deploySpinner.gameObject.SetActive(true);
        ButtonUtils.ChangeButtonType(ButtonType.Disabled, deployButton);

        if (timeout != null)
        {
            StopCoroutine(timeout);
        }
        // Restarting the coroutine means only the latest deploy attempt can trigger the timeout
        // report.
        timeout = StartCoroutine(OnSpinnerTimeout());
    }

    private IEnumerator OnSpinnerTimeout()
    {
        // After 30 seconds without DisableSpinner, it only logs and reports; the spinner and
        // disabled buttons stay as they are.
        yield return new WaitForSeconds(30);
        LogUtils.LogError($"Spinner timeout reached on march UI! Time: {TimerManager.GetServerTimeSeconds()}");
        NetworkStateReporter reporter = GameManager.GetNetworkStateReporter();
        if(reporter != null)
        {
            reporter.SendNetworkReport();
        }
    }

    private void DisableSpinner()
    {
        if (deploySpinner != null)
        {
            deploySpinner.gameObject.SetActive(false);
        }

        if (deployButton != null)
        {
            ButtonUtils.ChangeButtonType(ButtonType.GreenActive, deployButton);
        }

        // Stopping the coroutine cancels the pending 30-second report.
        if (timeout != null)
        {
            StopCoroutine(timeout);
        }
    }

    private void OnMarchFailed(object sender, System.EventArgs e)
    {
        // Request callbacks can arrive after the window is destroyed; this guard skips all UI
        // changes in that case.
        if (this.IsDestroyed())
        {
            return;
        }

        NetCommandRequest commandRequest = sender as NetCommandRequest;

        // A retry error returns early and leaves the spinner and disabled buttons in place,
        // waiting for the outcome of the resent command.
        if (commandRequest == null)
        {
            return;
        }
        else if (ErrorUtils.IsRetryError(commandRequest.Error))
        {
            // we can get this error in normal cases where the client artificially resends a command
            return;
        }

        DisableSpinner();
        ButtonUtils.ChangeButtonType(ButtonType.SecondaryActive, backButton);
        // Buttons are restored for every other failure, but a dialog appears only for errors that
        // ErrorUtils marks as client-safe.
        if (ErrorUtils.IsClientSafeError(commandRequest.Error))
        {
            string title = LanguageContext.GetScriptLanguageEntry("error_text");
            string message = ErrorDescriptions.Instance.Get(commandRequest.Error);
            NotificationBox.Show(title, message, NotificationStyle.Attention, NotificationBoxDisplayType.Ok, NotificationButtonStyle.DefaultButtonOk);
        }
    }

    private void OnMarchSuccess(object sender, System.EventArgs e)
    {
        if (this.IsDestroyed())
        {
            return;
        }

        DisableSpinner();
        ButtonUtils.ChangeButtonType(ButtonType.SecondaryActive, backButton);

        // The window closes before the scout cooldown below is set.
        ActivityManager.Close();

        if (march.Intent == MarchIntent.RangeExplore)
        {
            // set local timer based on command validation time
            Player currentPlayer = Player.GetCurrentPlayer();
            if (currentPlayer != null)
            {
                // The cooldown is ten seconds of server time, e.g. server time 5000 gives a next
                // allowed scout time of 5010.
                currentPlayer.NextAllowedScoutTime = TimerManager.GetServerTimeSeconds() + 10;
            }
        }
    }

    private void UpdateDeployButtonLabel()
    {
        string deployLabel = LanguageContext.GetScriptLanguageEntry(DeployLabel);
        // JoinRally marches are labelled with the rally text; every other intent uses the deploy
        // text.
        if (march.Intent == MarchIntent.JoinRally)
        {
            deployLabel = LanguageContext.GetScriptLanguageEntry(RallyLabel);
        }

        deployButtonLabel.text = deployLabel;
    }

    /// <summary>
    /// These three window flags always return true, whatever the march state.
    /// </summary>
    public override bool BlockInput()
    {
        return true;
    }

    public override bool DarkBlur()
    {
        return true;
    }

    public override bool PreventManualClose()
    {
        return true;
    }
}
