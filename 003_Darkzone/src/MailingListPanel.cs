/*
 * Shows a mailing-list sign-up panel whose text advertises the premium-currency ("Shards") amount
 * in the sign-up reward. Start wires the three buttons, loads the reward mold and fills the blurb
 * and field label with that amount. Sign-up runs a JoinMailingListTask on the typed email. If
 * Execute returns true, the panel closes, a "submitted" toast appears at once, and later result or
 * failure events show a currency toast or an error toast. If Execute returns false, the
 * invalid-email panel opens instead.
 */
using UnityEngine;
using UnityEngine.UI;

using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

using MeltaTro.Data;

public class MailingListPanel : MonoBehaviour
{
    [Header("Toast")]
    public GameObject premiumCurrencyToastPrefab;
    /// <summary>
    /// Created from the prefab on the first successful result and reused for later ones.
    /// </summary>
    private GameObject premiumCurrencyToast;

    [Header("UI Content")]
    public InputFieldCustomised emailField;
    public Button signUpButton;
    public Button cancelButton;
    public Button closeButton;
    public Text blurb;
    public Text fieldLabel;

    [Header("Email Invalid Panel")]
    public LitePanel emailInvalidLitePanel;

    private RewardMold mailingListRewardMold;
    /// <summary>
    /// Holds -1 until SetupPanelText finds a premium-currency entry; ShowToast passes whatever
    /// value is here to the toast.
    /// </summary>
    private long shardValue = -1;

    [Translate("Mailing List Failure", false)]
    public const string failedEmailToastHeader = "mailing_list_failed_email_header";

    [Translate("There was a problem with your email address! Please try again or contact support.", false)]
    public const string failedEmailToastBody = "mailing_list_failed_email_body";

    [Translate("How does <color=#9AD5FE><b>{0}</b></color> FREE Shards sound? Get this bonus and be the first to hear about upcoming features, game news and special offers when you join our mailing list!", false)]
    public const string blurbText = "mailing_list_blurb";

    [Translate("Enter your email address to receive {0} Shards!", false)]
    public const string fieldLabelText = "mailing_list_field_label";

    [Translate("Joined Mailing List", false)]
    public const string submittedEmailToastHeader = "mailing_list_submitted_email_header";

    [Translate("Thanks for providing your email! We'll take care of the rest.", false)]
    public const string submittedEmailToastBody = "mailing_list_submitted_email_body";

    private void Start()
    {
        closeButton.onClick.AddListener(OnCloseClick);
        cancelButton.onClick.AddListener(OnCloseClick);
        signUpButton.onClick.AddListener(OnSignUpClick);

        // Must run before SetupPanelText, which iterates this mold's currencies.
        mailingListRewardMold = MoldManager.Get().GetMold<RewardMold>(JoinMailingListTask.GetMailingListReward());
        SetupPanelText();
    }

    private void SetupPanelText()
    {
        // Each matching entry overwrites shardValue, so with several premium entries the last
        // one's quantity is used.
        foreach (CurrencyMold currency in mailingListRewardMold.currencies)
        {
            if (currency.subtype.Equals(EnumUtils.GetCurrencyKey(Currency.PremiumCurrency)))
            {
                shardValue = currency.quantity;
            }
        }

        // A value of 0 or -1 leaves the blurb and label as authored in the scene and only logs an
        // error.
        if (shardValue > 0)
        {
            blurb.text = string.Format(LanguageContext.GetScriptLanguageEntry(blurbText), shardValue);
            fieldLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry(fieldLabelText), shardValue);
        }
        else
        {
            LogUtils.LogError("Mailing List Reward doesn't seem to contain Shards!");
        }
    }

    private void OnSignUpClick()
    {
        JoinMailingListTask task = new JoinMailingListTask(emailField.text);
        // The handlers are attached only after Execute returns true, and the submitted toast is
        // shown before either event arrives.
        if (task.Execute())
        {
            task.ResultsReceived += OnResultsReceived;
            task.FailureReceived += OnFailureReceived;

            // The panel closes while the task is still pending; the results later go to this
            // component's handlers.
            ActivityManager.Close(false);

            GenericToastPanel.ShowToast(LanguageContext.GetScriptLanguageEntry(submittedEmailToastHeader), LanguageContext.GetScriptLanguageEntry(submittedEmailToastBody));
        }
        else
        {
            emailInvalidLitePanel.gameObject.SetActive(true);
        }
    }

    private void OnResultsReceived(object sender, System.EventArgs e)
    {
        ShowToast();
    }

    private void OnFailureReceived(object sender, System.EventArgs e)
    {
        GenericToastPanel.ShowToast(LanguageContext.GetScriptLanguageEntry(failedEmailToastHeader), LanguageContext.GetScriptLanguageEntry(failedEmailToastBody), ToastStyle.Error);
    }

    private void ShowToast()
    {
        if (premiumCurrencyToast == null)
        {
            premiumCurrencyToast = Instantiate(premiumCurrencyToastPrefab);
        }

        PremiumCurrencyToastPanel currencyToast = premiumCurrencyToast.GetComponent<PremiumCurrencyToastPanel>();
        // Init has to come before BeginDisplay so the toast carries the shard amount.
        currencyToast.Init(shardValue);

        ToastAreaPanel.BeginDisplay(currencyToast);
    }

    private void OnCloseClick()
    {
        // Close and cancel both go back without submitting; only a successful sign-up uses
        // ActivityManager.Close.
        ActivityManager.Back(false);
    }
}
