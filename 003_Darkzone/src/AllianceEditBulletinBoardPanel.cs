/*
 * Edits the alliance message of the day and a push-alert flag sent with it. Init turns alerts on
 * when the message was last changed more than 300 server seconds ago and off otherwise, calling
 * TogglePushAlert only when the state must flip. Save sends the text and flag through a task. On
 * success it refreshes the join panel's message display and goes back.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

public class AllianceEditBulletinBoardPanel : WindowPanel
{
    public InputFieldCustomised inputField;
    public Button toggleButton;
    public Image toggleSwitchOn;
    public Image toggleSwitchOff;
    public Image alertIconOn;
    public Image alertIconOff;
    public Text pushNotificationLabel;

    /// <summary>
    /// Starts false and is written only by TogglePushAlert, which keeps it in step with the switch
    /// images.
    /// </summary>
    private bool toggleIsOn;

    void Start()
    {
        toggleButton.onClick.AddListener(TogglePushAlert);
    }

    public void Init(Alliance alliance)
    {
        // Example: a server time of 10000 gives a cutoff of 9700. A change at 9650 turns alerts
        // on; a change at 9800 turns them off.
        long cooldownTime = TimerManager.GetServerTimeSeconds() - 300L;
        if (alliance.MessageOfTheDayChangedTime < cooldownTime)
        {
            if (!toggleIsOn)
            {
                TogglePushAlert();
            }
        }
        else
        {
            if (toggleIsOn)
            {
                TogglePushAlert();
            }
        }
    }

    private void TogglePushAlert()
    {
        // Visuals follow the old value before it flips. When the flag was false, the "on" images
        // show and the label turns white.
        alertIconOff.gameObject.SetActive(toggleIsOn);
        alertIconOn.gameObject.SetActive(!toggleIsOn);
        toggleSwitchOff.gameObject.SetActive(toggleIsOn);
        toggleSwitchOn.gameObject.SetActive(!toggleIsOn);
        pushNotificationLabel.color = toggleIsOn ? TextUtils.secondary1Color : Color.white;
        toggleIsOn = !toggleIsOn;
    }

    public void OnSaveClick()
    {
        BaseTask task = new AllianceEditMotdTask(inputField.text, toggleIsOn);
        
        if (task.Execute())
        {
            // The info panel is refreshed before leaving so that it shows the message just saved.
            AllianceJoinPanel allianceJoinPanel = UIController.GetUIController().allianceJoinPanel;
            allianceJoinPanel.allianceInfoPanel.HandleMotd();
            ActivityManager.Back();
        }
        else
        {
            LogUtils.LogWarning("Failed to Change motd");
        }
    }

    public void OnCloseClick()
    {
        ActivityManager.Back();
    }

    public override bool BlockInput()
    {
        return true;
    }
}
