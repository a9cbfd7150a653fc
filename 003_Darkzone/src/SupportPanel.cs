/*
 * A window panel that collects an email address and a problem description and posts them as a
 * support ticket form. Init clears the inputs and localizes the labels, Send validates the email
 * and the message and starts the SendRequest coroutine, and the coroutine adds build, device and
 * player details, posts the form and shows a success or error box. The submit button is disabled
 * while a request is in flight and enabled again when it finishes. Awake must run before
 * SendRequest because it fills the tag list the form reads.
 */
using System;
using BelsaNex.ClientUnity.Localization;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;
using MeltaTro.UI;
using System.Text.RegularExpressions;
using UnityEngine;
using System.Collections;
using MeltaTro.Data;

public class SupportPanel : WindowPanel
{
	/// <summary>
	/// Used only when the environment variable named by SupportUrlSetting is not set.
	/// </summary>
	public static string supportUrl = "https://www.support.example/ticket.php";
	/// <summary>
	/// The setting that points the tickets at another support service (a stand-in on this machine).
	/// </summary>
	public const string SupportUrlSetting = "DARKZONE_SUPPORT_URL";
	/// <summary>
	/// These constants are language-entry keys looked up through LanguageContext; each attribute
	/// holds the English text for its key.
	/// </summary>
	[Translate("Support message has been sent! We'll reply to you via email.", true)]
	public const string supportMessageSentText = "support_message_sent";

	[Translate("Please check the email address is valid and try again.", true)]
	public const string emailInvalid = "support_email_invalid";

	[Translate("Please enter a message before sending.", true)]
	public const string enterMessageBeforeSending = "support_enter_message";

	[Translate("There was an error submitting your request. Please contact us via https://support.example/help", true)]
	public const string supportError = "support_error";

	[Translate("Email:", true)]
	public const string emailTag = "email_label";

	[Translate("Please describe the issue:", true)]
	public const string describeIssueTag = "describe_support_issue_label";

	[Translate("Submit Support Ticket", true)]
	public const string headerTextTag = "submit_support_ticket";

	[Translate("Submit Ticket", true)]
	public const string submitTicketTag = "submit_ticket";

	public InputField emailInput;
	public InputField messageInput;
	public Button submitButton;
	public Text headerText;
	public Text emailLabel;
	public Text describeIssueLabel;
	public Text submitButtonText;
	/// <summary>
	/// Filled in Awake; only the second entry is sent with the form.
	/// </summary>
	string[] tags;

	public void Awake()
	{
		this.tags = new string[]
		{
			"op_meltatro",
			"Android"
		};
	}

	public void Init()
	{
		// Resets both inputs and re-enables the button, so a reopened panel starts empty and
		// usable.
		this.emailInput.text = string.Empty;
		this.messageInput.text = string.Empty;
		this.submitButton.interactable = true;
		this.emailLabel.text = LanguageContext.GetScriptLanguageEntry(emailTag, this.emailLabel.text);
		this.describeIssueLabel.text = LanguageContext.GetScriptLanguageEntry(describeIssueTag, this.describeIssueLabel.text);
		this.submitButtonText.text = LanguageContext.GetScriptLanguageEntry(submitTicketTag, this.submitButtonText.text);
		this.headerText.text = LanguageContext.GetScriptLanguageEntry(headerTextTag, this.headerText.text);
	}

	public void Send()
	{
		string email = this.emailInput.text;

		// The email must be non-empty and match the address pattern, compared case-insensitively
		// and anchored to the whole input.
		if (email.Length == 0 || !Regex.IsMatch(email, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase))
		{
			NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"),
				LanguageContext.GetScriptLanguageEntry(emailInvalid),
				NotificationStyle.Error, NotificationBoxDisplayType.Default, NotificationButtonStyle.DefaultButtonOk);
		}
		else if (this.messageInput.text.Length == 0)
		{
			// Only one error shows at a time: the email is checked before the message.
			NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"),
				LanguageContext.GetScriptLanguageEntry(enterMessageBeforeSending),
				NotificationStyle.Error, NotificationBoxDisplayType.Default, NotificationButtonStyle.DefaultButtonOk);
		}
		else
		{
			// Disabled before the coroutine starts so a second tap cannot send a duplicate ticket;
			// SendRequest enables it again when the request ends.
			this.submitButton.interactable = false;
			this.StartCoroutine(this.SendRequest());
		}
	}

	public IEnumerator SendRequest()
	{
		WWWForm form = new WWWForm();

		form.AddField("email", this.emailInput.text);
		form.AddField("info", this.messageInput.text);
		form.AddField("tag", this.tags[1]);

		form.AddField("game_version", GameBuildInfo.buildVersion);
		form.AddField("device", SystemInfo.deviceModel);
		form.AddField("device_language", LanguageUtils.Get2LetterISOCodeFromSystemLanguage().ToLower());
		form.AddField("os", SystemInfo.operatingSystem);

		// Player name, id and _zdm_code are added only for a current player, and the average
		// response time only when a session with network statistics also exists.
		Player current = Player.GetCurrentPlayer();
		if (current != null)
		{
			form.AddField("player_name", current.GetDisplayName());
			form.AddField("player_id", current.UniqueId.ToString());
			form.AddField("zdm", current._zdm_code);

			var session = GameSession.GetCurrentSession();
			if (session != null && session.GetNetworkStatistics() != null)
			{
				form.AddField("avg_response_time", session.GetNetworkStatistics().GetAverageResponseTime().ToString());
			}
		}
		
		// The environment variable wins when set; otherwise supportUrl is used.
		WWW request = new WWW(Environment.GetEnvironmentVariable(SupportUrlSetting) ?? supportUrl, form);
			
		// Waits one frame per loop until the request finishes; there is no timeout here.
		while (!request.isDone)
			yield return 0;
		
		this.submitButton.interactable = true;
					
		// Only a response body of exactly "0" counts as success; any other text shows the error
		// box.
		if (request.text == "0")
		{
			var box = NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("success_text"),
				LanguageContext.GetScriptLanguageEntry(supportMessageSentText),
				NotificationStyle.Success, NotificationBoxDisplayType.Default,
				NotificationButtonStyle.DefaultButtonOk);

			// Closing the success box closes the activity; the error box has no handler, so the
			// panel stays open for another attempt.
			box.ResultEvent += OnNotificationResult;
		}
		else
		{
			NotificationBox.Show(LanguageContext.GetScriptLanguageEntry("error_text"),
				LanguageContext.GetScriptLanguageEntry(supportError),
				NotificationStyle.Error, NotificationBoxDisplayType.Default, NotificationButtonStyle.DefaultButtonOk);
		}	
	}

	private void OnNotificationResult(AbstractNotificationBox messageBox, NotificationBoxResult result)
	{
		BelsaNex.ClientUnity.Activity.ActivityManager.Close(false);
	}

	public override bool BlockInput()
	{
		// Returns true in every case.
		return true;
	}
}
