/*
 * Lists the current player's blocked players as scroll rows and rebuilds the list each time the
 * panel is enabled. Init first clears the rows it tracked from the last build. It then
 * instantiates one prefab row per blocked player under the scroll view and hands that row its
 * entry.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Data;
using UnityEngine;

public class BlockedListPanel : WindowPanel
{
    public GameObject scrollElement;
    public Transform scrollView;
    private List<GameObject> scrollElements = new List<GameObject>();

    private void OnEnable()
    {
        Init();
    }

    public void Init()
    {
        UnityUtils.ClearGameObjectList(scrollElements);

        List<BlockedPlayer> blockedPlayers = Player.GetCurrentPlayer().blockedPlayers;

        foreach (BlockedPlayer blockedPlayer in blockedPlayers)
        {
            GameObject newGameObject = UnityUtils.InstantiateFromPrefab(scrollElement, scrollView);
            scrollElements.Add(newGameObject);
            ScrollComponentBlockedPlayer blockedPlayerRow = newGameObject.GetComponent<ScrollComponentBlockedPlayer>();
            blockedPlayerRow.Init(blockedPlayer);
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
