/*
 * On enable builds one tile for each emblem index from 0 up to the server's alliance_icons limit,
 * marking the alliance's current icon and preselecting it; on disable the tiles are destroyed.
 * Tile clicks move the selection through SelectEmblem, which keeps selectedIcon and the tiles'
 * selected marks in step by list index. Confirm goes back without a request when the selection
 * equals the current icon; otherwise it sends AllianceEditTask and goes back once the task was
 * sent.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Emblem picker: one tile for each alliance emblem, the current one marked. Confirm sets the
/// selected emblem as the alliance icon.
/// </summary>
public class AllianceChangeEmblemPanel : WindowPanel
{
    public Transform emblemContainer;
    public GameObject emblemPrefab;
    public Button confirmButton;

    private readonly List<AllianceEmblemComponent> emblems = new List<AllianceEmblemComponent>();
    /// <summary>
    /// Emblem index, equal to the tile's position in emblems; starts at the alliance's icon, or 0
    /// without an alliance.
    /// </summary>
    private int selectedIcon;

    public void Awake()
    {
        confirmButton.onClick.AddListener(OnConfirmButton);
    }

    void OnEnable()
    {
        Alliance alliance = Player.GetCurrentPlayer().NetworkAlliance;
        // Without an alliance icon 0 is marked as current.
        int currentIcon = alliance != null ? alliance.Icon : 0;
        selectedIcon = currentIcon;

        // Cleared before building so an enable never adds tiles next to old ones.
        ClearEmblems();
        int iconCount = GetMaxAllianceIcons();
        for (int i = 0; i < iconCount; i++)
        {
            GameObject emblemObject = UnityUtils.InstantiateFromPrefab(emblemPrefab, emblemContainer);
            AllianceEmblemComponent emblem = emblemObject.GetComponent<AllianceEmblemComponent>();
            emblem.emblem.sprite = ResourceManager.GetAllianceEmblemResource(i);
            emblem.MakeCurrent(i == currentIcon);
            emblem.MakeSelected(i == selectedIcon);
            // The index is copied so each tile's listener keeps its own emblem.
            int icon = i;
            // The listener goes with its tile when ClearEmblems destroys it.
            emblem.selectionButton.onClick.AddListener(() => SelectEmblem(icon));
            emblems.Add(emblem);
        }
    }

    void OnDisable()
    {
        ClearEmblems();
    }

    void ClearEmblems()
    {
        for (int i = 0; i < emblems.Count; i++)
        {
            Destroy(emblems[i].gameObject);
        }
        emblems.Clear();
    }

    void SelectEmblem(int icon)
    {
        selectedIcon = icon;
        for (int i = 0; i < emblems.Count; i++)
        {
            // Relies on tile i showing emblem i: selecting 3 of 6 turns on tile 3 and turns off
            // tiles 0 to 2 and 4 to 5.
            emblems[i].MakeSelected(i == icon);
        }
    }

    /// <summary>
    /// Same limit as AllianceEditTask: the server config's alliance_icons, 6 without one.
    /// </summary>
    int GetMaxAllianceIcons()
    {
        ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
        return serverConfig != null ? serverConfig.GetInteger("alliance_icons", 6) : 6;
    }

    void OnConfirmButton()
    {
        Alliance alliance = Player.GetCurrentPlayer().NetworkAlliance;
        // Without an alliance the check is skipped and the request is always sent.
        if (alliance != null && alliance.Icon == selectedIcon)
        {
            ActivityManager.Back();
            return;
        }

        BaseTask task = new AllianceEditTask(AllianceSetting.Icon, selectedIcon);
        // The window stays open when the task could not be sent, so the player can confirm again.
        if (task.Execute())
        {
            ActivityManager.Back();
        }
        else
        {
            LogUtils.LogWarning("Failed to change alliance emblem to " + selectedIcon);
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
