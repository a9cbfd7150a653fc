/*
 * Shows one row of the blocked list with the blocked player's name and how long ago they were
 * blocked, and unblocks that player from its remove button. The name prefers the stored target
 * name and falls back to looking up the target when that name is empty. The row destroys itself
 * only when the unblock task reports success.
 */
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class ScrollComponentBlockedPlayer : MonoBehaviour
{
    public Text playerName;
    public Text blockedDate;
    public Button removeButton;

    private BlockedPlayer blockedPlayer;

    private void Start()
    {
        removeButton.onClick.AddListener(OnRemoveClick);
    }

    public void Init(BlockedPlayer blockedPlayer)
    {
        this.blockedPlayer = blockedPlayer;

        playerName.text = string.IsNullOrEmpty(blockedPlayer._TargetName) ? Player.GetDisplayName(blockedPlayer.Target) : Player.GetDisplayName(blockedPlayer._TargetName);
        SetDateString();
    }

    private void SetDateString()
    {
        blockedDate.text = string.Format(LanguageContext.GetScriptLanguageEntry("time_ago"), TimeUtils.GetTimeSince(blockedPlayer.BlockedTime));
    }

    private void OnRemoveClick()
    {
        PlayerUnblockTask task = new PlayerUnblockTask(blockedPlayer.Target);

        if (task.Execute())
        {
            Destroy(gameObject);
        }
    }
}
