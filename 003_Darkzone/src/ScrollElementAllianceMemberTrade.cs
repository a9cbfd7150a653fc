/*
 * Shows one selectable row in the trade panel's ally picker. SetPlayer stores the player, wires
 * the button, resets the radio sprite to off and shows the name and online status; the current
 * player always counts as online. Tapping the row passes the row itself to the select-ally panel's
 * UpdateSelectedPlayer, which can read the player back through GetPlayer.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;

public class ScrollElementAllianceMemberTrade : MonoBehaviour
{
    public Text playerName;
    public Image background;
    public Image onlineIndicator;

    public Sprite onlineSprite;
    public Sprite offlineSprite;

    public Button selectionButton;
    public Image radioButton;
    public Sprite radioOn;
    public Sprite radioOff;

    private Player player;

    public void SetPlayer(Player player)
    {
        this.player = player;
        selectionButton.onClick.AddListener(OnSelectPlayer);
        radioButton.sprite = radioOff;
        playerName.text = player.GetDisplayName();
        SetOnlineStatus(player);
    }

    public Player GetPlayer()
    {
        return player;
    }

    private void OnSelectPlayer()
    {
        UIController controller = UIController.GetUIController();
        controller.mainHudPanel.tradePanel.selectAllyPanel.UpdateSelectedPlayer(this);
    }

    public void SetBackgroundColour(UnityEngine.Color color)
    {
        background.color = color;
    }

    private void SetOnlineStatus(Player player)
    {
        bool online = player.UniqueId == Player.GetCurrentPlayer().UniqueId || player.Online;
        onlineIndicator.sprite = (online) ? onlineSprite : offlineSprite;
    }
}
