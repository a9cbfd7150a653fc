/*
 * Header row for one player whose units are stationed in the current player's structure; the
 * station panel's stationed list shows it. SetHeader must come first, because it fills in the name
 * and avatar and starts the fresh unit list that AddUnit appends to. DismissTroops sends the
 * dismiss task for that player's units at the current player's home city. On success it switches
 * the button into a disabled, waiting state.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data.Task;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ComponentPanelRecievedTroopHeader : MonoBehaviour
{
    public Button dismissButton;
    public Text playerName;
    public Text playerTotalTroopCount;
    public Image playerAvatar;
    public GameObject spinner;
    private long playerId;
    private long playerAvatarId;
    private List<MeltaTro.Data.Unit> unitList;

    public long GetPlayerUid()
    {
        return playerId;
    }

    private void SetPlayerAvatar()
    {
        // Negative avatar ids fall back to 0 before the cast to HeroAvatarType.
        if (playerAvatarId < 0)
        {
            playerAvatarId = 0;
        }
        playerAvatar.sprite = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName((HeroAvatarType)playerAvatarId));
    }

    public void SetHeader(long playerId, int playerAvatarId, string text)
    {
        this.playerId = playerId;
        this.playerAvatarId = playerAvatarId;
        playerName.text = text;
        // A header reused through SetHeader starts with an empty list. Calling AddUnit before any
        // SetHeader would find the list still null.
        unitList = new List<MeltaTro.Data.Unit>();
        SetPlayerAvatar();
    }

    public void AddUnit(MeltaTro.Data.Unit unit)
    {
        unitList.Add(unit);
    }

    public List<MeltaTro.Data.Unit> GetUnits()
    {
        return unitList;
    }

    public void SetTroopTotal(long totalCount)
    {
        playerTotalTroopCount.text = CostUtils.LargeValueFormat(totalCount);
    }

    public void DismissTroops()
    {
        Player player = Player.GetCurrentPlayer();
        City city = player.GetHome();
        BaseTask task = new DismissStationedUnitsTask(city, playerId);
        bool pass = task.Execute();
        if (pass)
        {
            // The header stays on screen; the button is disabled, its label is hidden and the
            // spinner is shown in their place.
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, dismissButton);
            dismissButton.gameObject.GetComponentInChildren<Text>().enabled = false;
            spinner.SetActive(true);
        }
        else
        {
            LogUtils.LogWarning("Failed to dismiss troops - task error");
        }
    }
}
