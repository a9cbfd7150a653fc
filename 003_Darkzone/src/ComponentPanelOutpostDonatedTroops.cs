using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Header of one owner's troops in an outpost, with their rows under unitsPanel and, for another
/// player's troops, a dismiss action that sends them home.
/// </summary>
public class ComponentPanelOutpostDonatedTroops : MonoBehaviour
{
    public GameObject unitsPanel;
    public Button dismissButton;
    public Text playerName;
    public Image playerAvatar;
    public Text troopTotal;
    private Structure outpost;
    private long playerId;

    public void ShowUnitHeader(Structure outpost, long playerId, int playerAvatarId, string name)
    {
        this.outpost = outpost;
        this.playerId = playerId;
        playerName.text = name;
        playerAvatar.sprite = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName((HeroAvatarType)System.Math.Max(playerAvatarId, 0)));
    }

    public void SetTroopTotal(long total)
    {
        troopTotal.text = CostUtils.LargeValueFormat(total);
    }

    public void DismissTroops()
    {
        BaseTask task = new DismissStationedUnitsTask(outpost.City, playerId);
        if (task.Execute())
        {
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, dismissButton);
        }
        else
        {
            LogUtils.LogWarning("Failed to dismiss troops - task error");
        }
    }
}
