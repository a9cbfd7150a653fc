/*
 * Drives a small assist menu. While enabled, myRequestsToAssist opens allianceAssistsPanel as a
 * new activity, myRequestsForAssistsButton opens allianceMyAssistsRequestsPanel, and closeButton
 * closes the current activity. Listeners are added in OnEnable and removed in OnDisable, so
 * re-enabling never stacks duplicate handlers.
 */
using UnityEngine;
using UnityEngine.UI;

using BelsaNex.ClientUnity.Activity;

public class AssistPanel : MonoBehaviour
{
	public Button closeButton;
	public Button myRequestsForAssistsButton;
	public Button myRequestsToAssist;
	public AllianceAssistsPanel allianceAssistsPanel;
	public AllianceMyAssistsRequestPanel allianceMyAssistsRequestsPanel;

    public AssistPanel()
    {
    }

	public void OnEnable()
	{
		// Either request button may be left unassigned, but closeButton is used without a null
		// check and must be set.
		if (this.myRequestsForAssistsButton != null)
			this.myRequestsForAssistsButton.onClick.AddListener(this.OnMyRequestsForAssistsClick);
		if (this.myRequestsToAssist != null)
			this.myRequestsToAssist.onClick.AddListener(this.OnMyRequestsToAssistClick);

		this.closeButton.onClick.AddListener(this.OnCloseButtonClick);
	}

	public void OnDisable()
	{
		if (this.myRequestsForAssistsButton != null)
			this.myRequestsForAssistsButton.onClick.RemoveListener(this.OnMyRequestsForAssistsClick);
		if (this.myRequestsToAssist != null)
			this.myRequestsToAssist.onClick.RemoveListener(this.OnMyRequestsToAssistClick);

		this.closeButton.onClick.RemoveListener(this.OnCloseButtonClick);
	}

    private void OnMyRequestsToAssistClick()
    {
        ActivityManager.NewActivity(this.allianceAssistsPanel);
    }

    private void OnMyRequestsForAssistsClick()
    {
        ActivityManager.NewActivity(this.allianceMyAssistsRequestsPanel);
    }

	private void OnCloseButtonClick()
	{
		ActivityManager.Close ();
	}
}
