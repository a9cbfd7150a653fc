using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using UnityEngine.UI;

/// <summary>
/// Window for choosing how players may join the alliance: closed, by invite only or open. The
/// toggle of the current status is on when the window opens.
/// </summary>
public class AllianceChangeStatusPanel : WindowPanel
{
    public Toggle closedToggle;
    public Toggle inviteOnlyToggle;
    public Toggle openToggle;
    public Button confirmButton;

    public void Awake()
    {
        confirmButton.onClick.AddListener(OnConfirmButton);
    }

    void OnEnable()
    {
        Alliance alliance = Player.GetCurrentPlayer().NetworkAlliance;
        AllianceStatus status = alliance != null ? alliance.Status : AllianceStatus.Open;
        closedToggle.isOn = status == AllianceStatus.Closed;
        inviteOnlyToggle.isOn = status == AllianceStatus.InviteOnly;
        openToggle.isOn = status == AllianceStatus.Open;
    }

    AllianceStatus GetSelectedStatus()
    {
        if (closedToggle.isOn)
        {
            return AllianceStatus.Closed;
        }
        return inviteOnlyToggle.isOn ? AllianceStatus.InviteOnly : AllianceStatus.Open;
    }

    /// <summary>
    /// An unchanged status sends nothing; the window just goes back.
    /// </summary>
    void OnConfirmButton()
    {
        AllianceStatus status = GetSelectedStatus();
        Alliance alliance = Player.GetCurrentPlayer().NetworkAlliance;
        if (alliance != null && alliance.Status == status)
        {
            ActivityManager.Back();
            return;
        }

        BaseTask task = new AllianceEditTask(status);
        if (task.Execute())
        {
            ActivityManager.Back();
        }
        else
        {
            LogUtils.LogWarning("Failed to change alliance status to " + status);
        }
    }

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
