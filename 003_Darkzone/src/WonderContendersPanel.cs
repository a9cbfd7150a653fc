/*
 * Builds the contenders leaderboard for a mothership, made of a lead-contender header and one row
 * per other alliance. Init collects the contesting marches, groups them by alliance tag into
 * WonderContender objects, sorts them by dropship count and instantiates rows, skipping the
 * leading alliance because the header already shows it. While enabled, the panel listens to
 * securable events. An alliance-control update rebuilds the board from fresh grid data. A
 * mothership state change closes the activity and opens the mothership panel for the same realm.
 * cachedGridData carries the realm from Init to these handlers and is cleared on disable.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using MeltaTro.Utils;
using Scripts.UI.Wonder;
using System;

public class WonderContendersPanel : MonoBehaviour
{
	public GameObject scrollElement;
	public Transform scrollView;
	public WonderLeadContenderComponent leadContender;
	public GameObject loadingSpinner;

	/// <summary>
	/// Rows created by AddElement, kept so the next Init can destroy them.
	/// </summary>
	private List<GameObject> scrollElements;
    /// <summary>
    /// Grid data from the last Init; null means Init has not run since enable, so securable events
    /// are ignored.
    /// </summary>
    private RealmGridData cachedGridData;

    public void OnEnable()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            // The handler is added on enable and removed on disable, so a hidden panel holds no
            // subscription.
            playerEvents.SecurableEvent += OnSecurableEvent;
        }
    }

    public void OnDisable()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            playerEvents.SecurableEvent -= OnSecurableEvent;
        }
        cachedGridData = null;
    }

    private void OnSecurableEvent(object sender, System.EventArgs e)
    {
        // Events arriving after destruction, while inactive, or before any Init are dropped.
        if (this.IsDestroyed() || !gameObject.activeSelf || cachedGridData == null)
        {
            return;
        }
        SecurableEventArgs args = (SecurableEventArgs)e;

        if (args.eventType == SecurableEventType.AllianceControlUpdated)
        {
            Location mothership = WorldMapSecurableController.Get(cachedGridData.realmUid).GetMothership();
            if (mothership == null)
            {
                LogUtils.LogError("Mothership is null in OnSecurableEvent");
                return;
            }
            RealmController controller = RealmController.Get();
            RealmCache cache = controller.GetRealmCache(cachedGridData.realmUid);
            // If the tile yields no grid data, the previously cached data is reused for the
            // rebuild.
            RealmGridData newGridData = cache.GetGridDataFromTile(mothership.X, mothership.Y);

            Init(mothership, newGridData ?? cachedGridData);
        }
        else if (args.eventType == SecurableEventType.MotherShipStateChanged)
        {
            // The realm uid is read before Close; if closing disables this panel, OnDisable nulls
            // cachedGridData.
            long gridUid = cachedGridData.realmUid;
            ActivityManager.Close(false);
            WonderUtils.ShowMothershipPanel(gridUid);
        }
    }

    public void Init(Location mothership, RealmGridData gridData)
    {
        // The grid data is cached even when the mothership is rejected below, so later events can
        // still query the realm.
        cachedGridData = gridData;

        if (mothership == null || !mothership.IsMotherShip())
        {
            if (mothership == null)
            {
                LogUtils.LogError("Given mothership location is null");
            }
            else
            {
                LogUtils.LogError("Location is not mothership [subtype=" + mothership.Subtype + ", x=" + mothership.X + ", y=" + mothership.Y + "]");
            }
            return;
        }

        if (scrollElements == null)
        {
            scrollElements = new List<GameObject>();
        }

        // Rows from any earlier Init are cleared, so repeated calls from events or tab switches do
        // not stack duplicates.
        UnityUtils.ClearGameObjectList(scrollElements);

        // The header is reset first and then overwritten below when a leading alliance exists.
        leadContender.EmptyInit();
        
        List<WorldMapMarch> contenderList = gridData == null ? AllianceUtils.GetMotherShipContestingMarches(mothership) : AllianceUtils.GetMotherShipContestingMarches(mothership, gridData);
        // The first allianceControl entry is taken as the leader; a null or empty list means there
        // is no leader.
        AllianceControl leadingAlliance = (mothership.allianceControl == null || mothership.allianceControl.Count <= 0) ? null : mothership.allianceControl[0];

        if (leadingAlliance != null)
        {
            int friendlyDropships = gridData == null ? AllianceUtils.GetNumMotherShipContestingMarches(mothership, leadingAlliance.networkAllianceTag) : AllianceUtils.GetNumMotherShipContestingMarches(mothership, gridData, leadingAlliance.networkAllianceTag);
            // Example: 7 contesting marches, 3 of them from the leader, gives 3 friendly and 4
            // enemy, so the header shows the losing arrow.
            int enemyDropships = contenderList.Count - friendlyDropships;
            leadContender.Init(leadingAlliance, friendlyDropships, enemyDropships);
        }
        else
        {
            leadContender.EmptyInit();
        }
        List<WonderContender> contenderObjects = GenerateContenderObjects(contenderList);
        // The comparison sorts by descending dropship count; List.Sort is unstable, so tied
        // alliances have no fixed order.
        contenderObjects.Sort(ContenderSortComparison);
        
        PopulateLeaderboard(contenderObjects, leadingAlliance);
    }

    /// <summary>
    /// Groups marches by alliance tag. Example: tags A, B, A give A with 2 and B with 1. A march
    /// with an empty tag never matches an existing entry, because the predicate rejects empty tags,
    /// so each such march gets its own row.
    /// </summary>
    private List<WonderContender> GenerateContenderObjects(List<WorldMapMarch> contenderList)
    {
        List<WonderContender> contenderObjects = new List<WonderContender>();
        foreach (WorldMapMarch march in contenderList)
        {
            Player marchPlayer = march.player;
            int index = contenderObjects.FindIndex(
                delegate (WonderContender contender)
                {
                    return !string.IsNullOrEmpty(contender.GetTag()) &&
                            contender.GetTag().Equals(marchPlayer.NetworkAlliance.Tag);
                }
            );

            if (index >= 0)
            {
                contenderObjects[index].AddDropship();
            }
            else
            {
                contenderObjects.Add(new WonderContender(marchPlayer.allianceUID.GetUniqueId(), marchPlayer.NetworkAlliance.Name, marchPlayer.NetworkAlliance.Tag));
            }
        }
        return contenderObjects;
    }

    private void PopulateLeaderboard(List<WonderContender> contenderObjects, AllianceControl leadingAlliance)
    {
        // The flag flips only when a row is actually added, so stripes stay alternating even when
        // the leader is skipped.
        bool showBackgroundFlag = false;
        foreach (WonderContender item in contenderObjects)
        {
            // The leader is matched by tag and left out of the list because the header shows it.
            if (leadingAlliance != null && !string.IsNullOrEmpty(item.GetTag()) && item.GetTag().Equals(leadingAlliance.networkAllianceTag))
            {
                continue;
            }

            AddElement(item, showBackgroundFlag);
            showBackgroundFlag = !showBackgroundFlag;
        }
    }

    private static int ContenderSortComparison(WonderContender a, WonderContender b)
    {
        // Comparing b to a rather than a to b gives descending order.
        return b.GetNumDropships().CompareTo(a.GetNumDropships());
    }

    private void AddElement(WonderContender contender, bool showBackground)
    {
        GameObject prefabInstance = UnityUtils.InstantiateFromPrefab(scrollElement, scrollView);
        ScrollElementWonderContender behavior = prefabInstance.GetComponent<ScrollElementWonderContender>();
        scrollElements.Add(prefabInstance);

        behavior.Init(contender, showBackground);
    }
}
