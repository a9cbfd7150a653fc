/*
 * Shows a blocking tutorial panel that asks for an email address for a mailing list. Start wires
 * the buttons, so it must run before any clicks are handled. Show either waits for the current
 * activity to end or updates the tutorial overlay and opens the panel. Sign-up checks the field
 * and passes its text to a JoinMailingListTask.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using UnityEngine;
using UnityEngine.UI;

public class TutorialMailingListPanel : TutorialBaseUIPanel
{
	public InputFieldCustomised emailField;
	public Button signUpButton;
	public Button cancelButton;
	public Button closeButton;
	public LitePanel emailInvalidLitePanel;
	public LitePanel emailInUsePanel;

    private void Start()
    {
        // Close and cancel both step back one activity through OnCloseClick rather than
        // OnCloseOrBackClick. So neither one fires the tutorial event or changes the overlay.
        closeButton.onClick.AddListener(OnCloseClick);
        cancelButton.onClick.AddListener(OnCloseClick);
        signUpButton.onClick.AddListener(OnSignUpClick);
    }

    public void Show()
    {
        if(ActivityManager.HasActivity())
        {
            ActivityManager activityManager = ActivityManager.GetActivityManager();
            activityManager.LastActivityEnded += OnActivityEnded;
        }
        else
        {
            UIController.GetUIController().tutorialController.UpdateTutorialOverlay(true, false, false, false);
            ActivityManager.NewActivity(this);
        }
    }

	public override void OnCloseOrBackClick()
	{
		PlayerEvents.FireTutorialEvent(new TutorialEventPanelArgs(this, false));
		UIController.GetUIController().tutorialController.UpdateTutorialOverlay(false, false, false, false);
		ActivityManager.Close();
	}

    /// <summary>
    /// A valid email is sent to the mailing list (the panel closes once the server takes it); an
    /// invalid one shows the invalid-email notice and leaves the panel open.
    /// </summary>
    private void OnSignUpClick()
    {
        if(emailField.Validate())
        {
            JoinMailingListTask task = new JoinMailingListTask(emailField.text);
            task.ResultsReceived += (sender, e) => OnCloseOrBackClick();
            task.FailureReceived += (sender, e) => emailInUsePanel.gameObject.SetActive(true);
            task.Execute();
        }
        else
        {
            emailInvalidLitePanel.gameObject.SetActive(true);
        }
    }

    private void OnCloseClick()
    {
        ActivityManager.Back();
    }

    public override bool BlockInput()
    {
        return true;
    }
}
