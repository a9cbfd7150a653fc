using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;

/// <summary>
/// The HUD's alliance button: a badge with the unread alliance notifications, and the help allies
/// panel, which a member of an alliance sees.
/// </summary>
public class AllianceHUDPanel : MonoBehaviour
{
    public GameObject unreadCounter;
    public Text unreadCounterText;
    public GameObject helpAlliesPanel;

    private static int CountDisplayLimit = 9;

    public void OnEnable()
    {
        UpdateUnreadCounter();
        UpdateHelpAlliesPanel();
    }

    /// <summary>
    /// Counts over 9 show as "9+"; no unread notification hides the badge.
    /// </summary>
    public void UpdateUnreadCounter()
    {
        Player player = Player.GetCurrentPlayer();
        int count = player != null ? player.GetNotificationUnreadCount(NotificationType.Alliance) : 0;
        unreadCounter.SetActive(count > 0);
        unreadCounterText.text = count > CountDisplayLimit ? CountDisplayLimit + "+" : count.ToString();
    }

    public void UpdateHelpAlliesPanel()
    {
        Player player = Player.GetCurrentPlayer();
        helpAlliesPanel.SetActive(player != null && player.HasAlliance());
    }
}
