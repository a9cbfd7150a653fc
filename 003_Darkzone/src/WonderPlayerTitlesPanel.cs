using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using UnityEngine;

/// <summary>
/// Loads a list of Player's with MeltaTro.Data.Title
/// </summary>
public class WonderPlayerTitlesPanel : MonoBehaviour
{
    public GameObject scrollElement;

    public GameObject unassignedScrollElement;

    public Transform scrollView;

    private List<GameObject> scrollElements;

    private Location mothership;

    public GameObject removeTitlePanel;

    public GameObject cooldownTitlePanel;

    public GameObject spinner;

    /// <summary>
    /// Builds the rows for held titles, then one row per title nobody holds; does nothing unless
    /// the location is the mothership, a current player exists and a list was received.
    /// </summary>
    public void Init (Location location, List<Player> titledPlayerList)
    {
        if (!location.IsMotherShip ()) {
            return;
        }

        Player currentPlayer = Player.GetCurrentPlayer ();
        if (currentPlayer == null) {
            return;
        }

        if (titledPlayerList == null) {
            return;
        }

        // Players whose Title is null are dropped here, because sorting and row setup read Title
        // directly and would throw on them.
        List<Player> safeTitledPlayerList = titledPlayerList.FindAll ((titlePlayer) => {
            return titlePlayer.Title != null;
        });

        if (safeTitledPlayerList.Count != titledPlayerList.Count) {
            LogUtils.LogError ("Recieved players without titles set [withTitleCount=" + safeTitledPlayerList.Count +
            ", receivedPlayerCount=" + titledPlayerList.Count + "]!");
        }

        mothership = location;
        if (scrollElements == null) {
            scrollElements = new List<GameObject> ();
        }
        // Rows from an earlier Init are destroyed first, so calling Init again replaces the list
        // instead of appending to it.
        UnityUtils.ClearGameObjectList (scrollElements);

        MoldManager moldManager = MoldManager.Get ();
        // GetMolds returns a List; removals below change that list in place, so
        // it is treated as a working copy for this call.
        List<TitleMold> titleMolds = moldManager.GetMolds<TitleMold> ();

        // The realm leader title is shown in the parent panel, so it never gets an unassigned row.
        int index = titleMolds.FindIndex ((t) =>
            t.subtype.Equals ("realm_leader")
        );

        if (index >= 0) {
            titleMolds.RemoveAt (index);
        }

        // Must run before the sorts: it removes held titles from titleMolds so only free titles
        // remain, and it swaps in the local player object.
        ReplaceLocalPlayer (currentPlayer, safeTitledPlayerList, titleMolds);

        // Both comparers read stats[0], so every title and mold is expected to carry at least one
        // stat.
        safeTitledPlayerList.Sort (TitleSortComparison);
        titleMolds.Sort (TitleMoldSortComparison);

        spinner.SetActive (false);
        foreach (Player titlePlayer in safeTitledPlayerList) {
            AddElement (titlePlayer);
        }

        foreach (TitleMold titleMold in titleMolds) {
            AddUnassignedElement (titleMold);
        }
    }

    //For the case that the player has a title, and the alliance receives a different server-managed list of players with their titles...
    //and the local player will be in that list...
    //and we want to ensure that the player's title shown is the same version in their profile, that they have locally...
    //so we ask them to replace their native object from the one in the server list
    //---------
    //There's a circumstance where the player just won a title, but their state hasn't saved locally to firebase and flushed
    //and the native object final score in context titles is all going to be 0, but when loaded its more desirable to see
    //their real score (which may be 0)
    private void ReplaceLocalPlayer (Player player, List<Player> safeTitledPlayerList, List<TitleMold> titleMolds)
    {
        for (int i = 0; i < safeTitledPlayerList.Count; ++i) {
            Player member = safeTitledPlayerList [i];
            if (member != null && member.Title != null) {
                int index = titleMolds.FindIndex ((t) =>
                    t.subtype.Equals (member.Title.Subtype)
                );

                if (index >= 0) {
                    titleMolds.RemoveAt (index);
                }
            }

            if (member.UniqueId == player.UniqueId) {
                safeTitledPlayerList [i] = player;
            }
        }
    }

    public void ClearTitlesList ()
    {
        spinner.SetActive (true);
        UnityUtils.ClearGameObjectList (scrollElements);
    }

    public static int TitleSortComparison (Player a, Player b)
    {
        //Non-negative modifiers first, negative modifiers after, then by Title name
        int compare = (a.Title.stats [0].Modifier < 0).CompareTo (b.Title.stats [0].Modifier < 0);
        if (compare == 0)
            compare = BelsaNex.ClientUnity.Localization.LanguageContext.GetServerLanguageEntry (a.Title.Name).CompareTo (BelsaNex.ClientUnity.Localization.LanguageContext.GetServerLanguageEntry (b.Title.Name));
        return compare;
    }

    public static int TitleMoldSortComparison (TitleMold a, TitleMold b)
    {
        //Non-negative modifiers first, negative modifiers after, then by Title name
        int compare = ((a.stats [0].modifier < 0).CompareTo (b.stats [0].modifier < 0));
        if (compare == 0)
            compare = BelsaNex.ClientUnity.Localization.LanguageContext.GetServerLanguageEntry (a.name).CompareTo (BelsaNex.ClientUnity.Localization.LanguageContext.GetServerLanguageEntry (b.name));
        return compare;
    }

    private void AddElement (Player player)
    {
        GameObject element = UnityUtils.InstantiateFromPrefab (this.scrollElement, scrollView);
        ScrollElementTitledWonderPlayer scrollElement = element.GetComponent<ScrollElementTitledWonderPlayer> ();

        scrollElements.Add (element);
        scrollElement.Init (this, mothership, player);
    }

    private void AddUnassignedElement (TitleMold titleMold)
    {
        GameObject element = UnityUtils.InstantiateFromPrefab (unassignedScrollElement, scrollView);
        ScrollElementUnassignedTitle scrollElement = element.GetComponent<ScrollElementUnassignedTitle> ();

        scrollElements.Add (element);
        scrollElement.Init (titleMold);
    }

    public void OnRemoveTitleClick (Player player)
    {
        removeTitlePanel.SetActive (true);
        RemoveTitlePopup removeTitle = removeTitlePanel.GetComponent<RemoveTitlePopup> ();
        removeTitle.Init (player);
    }

    public void OnCooldownTitleClick (Title title)
    {
        cooldownTitlePanel.SetActive (true);
        CooldownTitlePopup cooldownTitle = cooldownTitlePanel.GetComponent<CooldownTitlePopup> ();
        cooldownTitle.Init (title);
    }
}
