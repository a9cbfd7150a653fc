/*
 * Window for a structure that lists troops in two tabs. The stationed tab shows units other
 * players have stationed in the structure, grouped per owner under
 * ComponentPanelRecievedTroopHeader rows. The donated tab shows the current player's deployments
 * from player.stationedUnits, grouped per owner and map point under
 * ComponentPanelDonatedTroopHeader rows. Every spawned header and unit row goes into spawnPrefabs,
 * which is cleared before each rebuild, on each tab switch and on disable. While enabled, the
 * panel listens to the "march" notification processor and rebuilds the active tab. The two removal
 * methods take out one owner's rows without a full rebuild.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Net.Notifications;
using MeltaTro.Data;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;

public class SecurityStationPanel : WindowPanel
{
    /// <summary>
    /// Set by Init. OnEnable builds the stationed tab from it at once, so Init must run before the
    /// panel is enabled.
    /// </summary>
    private Structure structure;
    public Text troopValue;
    public Slider fullCapacitySlider;
    public Text deployedTroopValued;
    public Text deployLimit;
    /// <summary>
    /// Every header, unit row and placeholder currently spawned, so each rebuild or removal can
    /// destroy them.
    /// </summary>
    private List<GameObject> spawnPrefabs = new List<GameObject>();
    /// <summary>
    /// Sum of the quantities of every unit row spawned by either SpawnUnitStationUIPrefab overload
    /// since PopulateDonatedTroops last reset it. Only the donated tab shows it.
    /// </summary>
    private long donatedTroops;
    /// <summary>
    /// Number of donated headers spawned. The donated header compares it with the
    /// march_stationed_units_limit stat.
    /// </summary>
    private int stationedDeploymentCount;

    //Buttons & Graphics
    public GameObject StationedPanelHeader;
    public GameObject DonatedPanelHeader;
    public Button stationedTroopsButton;
    public Button donatedTroopsButton;
    public Image stationedBottom;
    public Image stationedLights;
    public Image stationedBackground;
    public Text stationedText;
    public Image donatedBottom;
    public Image donatedLights;
    public Image donatedBackground;
    public Text donatedText;

    //Prefabs
    public GameObject spawnedUnitPrefab;
    public GameObject spawnHeaderPrefab;
    public GameObject spawnHeaderDonatePrefab;
    public Transform spawnArea;
    public GameObject noUnitsStationedPrefab;
    public GameObject noUnitsDonatedPrefab;

    /// <summary>
    /// Listeners are added once here. Unity calls OnEnable before Start, so the first stationed tab
    /// is built before these listeners exist.
    /// </summary>
    private void Start()
    {
        donatedTroopsButton.onClick.AddListener(DonatedTroopsOnClick);
        stationedTroopsButton.onClick.AddListener(StationedTroopsOnClick);
    }
    public void Init(Structure structure)
    {
        this.structure = structure;
    }

    private void OnEnable()
    {
        Player player = Player.GetCurrentPlayer();
        GameSession session = GameSession.GetCurrentSession();
        if(session != null)
        {
            INotificationProcessor processor = session.netProcessor.GetNotificationProcessor("march");
            // Subscribed here and removed again in OnDisable, so march notifications only rebuild
            // the panel while it is enabled.
            processor.OnNotificationProcessed += new EventHandler(OnMarchNotificationEvent);
        }
        
        if (player != null && player.stationedUnits.Count > 0)
        {
            // Starts a member lookup on the player's alliance container only when the player has
            // deployments and belongs to an alliance.
            if (player.allianceUID.HasUniqueId())
            {
                AllianceContainer container = AllianceUtils.GetAllianceContainer(player.allianceUID.GetUniqueId());
                container.LookupMembers();
            }
        }
        // The panel always opens on the stationed tab.
        StationedTroopsOnClick();
    }

    public void UpdatePanelInfo()
    {
        UnityUtils.ClearGameObjectList(spawnPrefabs);
        // The active tab is told apart by which panel header is shown. Rows are rebuilt from
        // current data rather than patched.
        if (StationedPanelHeader.gameObject.activeSelf)
        {
            PopulateStationedUnits();
            HandleStationedPanelHeader();
        }
        else
        {
            PopulateDonatedTroops();
            HandleDonatedPanelHeader();
        }
    }

    public void HandleStationedPanelHeader()
    {
        long unitCapacity = structure.GetUnitCapacity(Player.GetCurrentPlayer());
        long troopCount = structure.GetTotalUnitCount();
        fullCapacitySlider.value = CostUtils.UpdateSlider(troopCount, unitCapacity);
        // Shows troops against capacity, for example 1500 and 2000 formatted by LargeValueFormat
        // with " / " between them.
        troopValue.text = CostUtils.LargeValueFormat(troopCount) + " / " + CostUtils.LargeValueFormat(unitCapacity);
    }

    private void PopulateStationedUnits()
    {
        List<Unit> unitList = structure.GetFullUnitList();
        // Maps each owner id to one display name. The first unit seen for that owner decides it,
        // using the name sent with the unit or else Player.GetDisplayName.
        Dictionary<long, string> uniqueIdentifiers = new Dictionary<long, string>();

        //collect unique values to combine sometime
        for (int i = 0; i < unitList.Count; i++)
        {
            Unit u = unitList[i];
            long ownerUid = u.Owner;
            if (!uniqueIdentifiers.ContainsKey(ownerUid))
            {
                uniqueIdentifiers[ownerUid] = (u.NetworkOwnerName != null ? u.NetworkOwnerName : Player.GetDisplayName(ownerUid));
            }
        }

        foreach (KeyValuePair<long, string> item in uniqueIdentifiers)
        {
            long ownerUid = item.Key;
            // Every key comes from a unit in unitList, so Find always returns a unit here. Its
            // icon serves as the owner's avatar.
            Unit findOwner = unitList.Find(delegate (Unit u) { return u.Owner == ownerUid; });
            int playerAvatar = findOwner.NetworkOwnerIcon;
            GameObject unitObj = SpawnUnitHeaderStationUIPrefab(spawnArea, ownerUid, playerAvatar, item.Value);
            spawnPrefabs.Add(unitObj);
            ComponentPanelRecievedTroopHeader headerPanel = unitObj.GetComponent<ComponentPanelRecievedTroopHeader>();
            long totalCount = 0;
            // Scans the whole list once per owner, so each owner's units are spawned under its
            // header in list order and summed into its total.
            for (int j = 0; j < unitList.Count; j++)
            {
                Unit unit = unitList[j];
                if (unit.Owner == ownerUid)
                {
                    totalCount += unit.Quantity;
                    GameObject prefab = SpawnUnitStationUIPrefab(spawnArea, unit, ownerUid);
                    spawnPrefabs.Add(prefab);
                    headerPanel.AddUnit(unit);
                    // Parity comes from the index in the full list, not the index within the
                    // owner. An owner whose units sit at indices 0, 2 and 3 gets even, even and
                    // odd colours.
                    if (j % 2 == 0)
                    {
                        prefab.GetComponent<ComponentPanelOutpostTroops>().background.GetComponent<Image>().color = TextUtils.evenColor;
                    }
                    else
                    {
                        prefab.GetComponent<ComponentPanelOutpostTroops>().background.GetComponent<Image>().color = TextUtils.oddColor;
                    }
                }
            }
            unitObj.GetComponent<ComponentPanelRecievedTroopHeader>().SetTroopTotal(totalCount);
        }
        // The placeholder appears only when the structure holds no units at all.
        if (uniqueIdentifiers.Count == 0)
        {
            GameObject noUnits = UnityUtils.InstantiateFromPrefab(noUnitsStationedPrefab, spawnArea);
            spawnPrefabs.Add(noUnits);
        }
    }

    public void PopulateDonatedTroops()
    {
        Player player = Player.GetCurrentPlayer();
        donatedTroops = 0;
        stationedDeploymentCount = 0;
        // Merges deployments per owner and map point and stores the merged list back on the
        // player, so later reads of player.stationedUnits see the combined form.
        player.stationedUnits = CombineStationedUnits(player.stationedUnits);
        for (int i = 0; i < player.stationedUnits.Count; i++)
        {
            StationedUnits stationedUnits = player.stationedUnits[i];
            // Entries without units get no header and do not count toward
            // stationedDeploymentCount.
            if(stationedUnits.units.Count > 0)
            {
                ComponentPanelDonatedTroopHeader unitObj = SpawnUnitHeaderDonationUIPrefab(spawnArea, stationedUnits);
                spawnPrefabs.Add(unitObj.gameObject);
                stationedDeploymentCount++;

                long stationedUnitsCount = 0;
                for (int j = 0; j < stationedUnits.units.Count; j++)
                {
                    Unit unit = stationedUnits.units[j];
                    GameObject prefab = SpawnUnitStationUIPrefab(spawnArea, unit, stationedUnits);
                    spawnPrefabs.Add(prefab);
                    stationedUnitsCount += unit.Quantity;
                    if (j % 2 == 0)
                    {
                        prefab.GetComponent<ComponentPanelOutpostTroops>().background.GetComponent<Image>().color = TextUtils.evenColor;
                    }
                    else
                    {
                        prefab.GetComponent<ComponentPanelOutpostTroops>().background.GetComponent<Image>().color = TextUtils.oddColor;
                    }
                    // Registering the row lets the header destroy it together with itself on
                    // recall.
                    unitObj.AddUnitComponent(prefab);
                }
                unitObj.GetComponent<ComponentPanelDonatedTroopHeader>().SetTotalTroopCount(stationedUnitsCount);
            }
        }

        // The placeholder checks the number of entries, not the headers spawned, so a list holding
        // only empty entries shows neither headers nor placeholder.
        if (player.stationedUnits.Count == 0)
        {
            GameObject noUnits = UnityUtils.InstantiateFromPrefab(noUnitsDonatedPrefab, spawnArea);
            spawnPrefabs.Add(noUnits);
        }
    }

    private ComponentPanelDonatedTroopHeader SpawnUnitHeaderDonationUIPrefab(Transform transform, StationedUnits stationedUnits)
    {
        GameObject unitPrefab = UnityUtils.InstantiateFromPrefab(spawnHeaderDonatePrefab, transform);
        ComponentPanelDonatedTroopHeader donatedHeader = unitPrefab.GetComponent<ComponentPanelDonatedTroopHeader>();
        string displayName = stationedUnits.GetDisplayName();
        City city = Player.GetCurrentHome();
        // The header gets the current player's home city for its recall task, plus a reference to
        // this entry's own unit list.
        donatedHeader.SetHeader(stationedUnits.PlayerUid, stationedUnits.NetworkPlayerIcon, displayName, city, stationedUnits.X,
            stationedUnits.Y, stationedUnits.units);
        return donatedHeader;
    }

    private GameObject SpawnUnitHeaderStationUIPrefab(Transform transform, long playerId, int playerAvatarId, string playerName)
    {
        GameObject unitPrefab = UnityUtils.InstantiateFromPrefab(spawnHeaderPrefab, transform);
        ComponentPanelRecievedTroopHeader receivedHeader = unitPrefab.GetComponent<ComponentPanelRecievedTroopHeader>();
        receivedHeader.dismissButton.gameObject.SetActive(true);
        receivedHeader.SetHeader(playerId, playerAvatarId, playerName);
        return unitPrefab;
    }

    private GameObject SpawnUnitStationUIPrefab(Transform transform, Unit unit, long playerId)
    {
        GameObject prefab = UnityUtils.InstantiateFromPrefab(spawnedUnitPrefab, transform);

        ComponentPanelOutpostTroops troopRow = prefab.GetComponent<ComponentPanelOutpostTroops>();
        // Received-unit rows carry -1 for X and Y, so the donated removal only matches them when
        // asked for (-1, -1).
        troopRow.SetUnitData(unit.Name, unit.Quantity, playerId, -1, -1);
        // Both overloads add to donatedTroops, so rows on the stationed tab are added as well.
        donatedTroops += unit.Quantity;
        return prefab;
    }

    private GameObject SpawnUnitStationUIPrefab(Transform transform, Unit unit, StationedUnits stationedUnits)
    {
        GameObject prefab = UnityUtils.InstantiateFromPrefab(spawnedUnitPrefab, transform);

        ComponentPanelOutpostTroops troopRow = prefab.GetComponent<ComponentPanelOutpostTroops>();
        troopRow.SetUnitData(unit.Name, unit.Quantity, stationedUnits.PlayerUid, stationedUnits.X, stationedUnits.Y);
        donatedTroops += unit.Quantity;
        return prefab;
    }

    public List<Unit> GetListOfDonatedUnitsFromPlayerAndRemovePrefabs(long playerId, int X, int Y)
    {
        List<Unit> copyList = new List<Unit>();
        // Walks backwards so that removing the current element does not shift entries still to be
        // visited.
        for (int i = spawnPrefabs.Count - 1; i >= 0; i--)
        {
            if(spawnPrefabs[i].GetComponent<ComponentPanelDonatedTroopHeader>() != null)
            {
                ComponentPanelDonatedTroopHeader donatedHeader = spawnPrefabs[i].GetComponent<ComponentPanelDonatedTroopHeader>();
                if (donatedHeader.GetPlayerUid() == playerId && donatedHeader.GetX() == X && donatedHeader.GetY() == Y)
                {
                    // Hands back the matching header's own unit list. With no match, the result
                    // stays the new empty list.
                    copyList = donatedHeader.GetUnits();
                    spawnPrefabs.Remove(donatedHeader.gameObject);
                    GameObject.Destroy(donatedHeader.gameObject);
                }
            }
            else if(spawnPrefabs[i].GetComponent<ComponentPanelOutpostTroops>() != null)
            {
                ComponentPanelOutpostTroops troopRow = spawnPrefabs[i].GetComponent<ComponentPanelOutpostTroops>();
                if (troopRow.GetPlayerUid() == playerId && troopRow.GetX() == X && troopRow.GetY() == Y)
                {
                    spawnPrefabs.Remove(troopRow.gameObject);
                    GameObject.Destroy(troopRow.gameObject);
                }
            }
        }
        return copyList;
    }

    public void GetListOfStationedUnitsFromPlayerAndRemovePrefabs(long playerId, long targetPlayerId)
    {
        for (int i = spawnPrefabs.Count - 1; i >= 0; i--)
        {
            if (spawnPrefabs[i].GetComponent<ComponentPanelRecievedTroopHeader>() != null)
            {
                ComponentPanelRecievedTroopHeader receivedHeader = spawnPrefabs[i].GetComponent<ComponentPanelRecievedTroopHeader>();
                if (receivedHeader.GetPlayerUid() == targetPlayerId)
                {
                    spawnPrefabs.Remove(receivedHeader.gameObject);
                    GameObject.Destroy(receivedHeader.gameObject);
                }
            }
            else if (spawnPrefabs[i].GetComponent<ComponentPanelOutpostTroops>() != null)
            {
                ComponentPanelOutpostTroops troopRow = spawnPrefabs[i].GetComponent<ComponentPanelOutpostTroops>();
                // Rows are matched by owner id alone, because received rows carry no map point.
                if (troopRow.GetPlayerUid() == targetPlayerId)
                {
                    spawnPrefabs.Remove(troopRow.gameObject);
                    GameObject.Destroy(troopRow.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Returns a new list with one entry per owner and map point, and with same-named units summed
    /// inside each entry.
    /// </summary>
    private List<StationedUnits> CombineStationedUnits(List<StationedUnits> originalStationedUnits)
    {
        //collect unique values to combine sometime
        Dictionary<long, string> uniqueIdentifiers = new Dictionary<long, string>();
        for (int i = 0; i < originalStationedUnits.Count; i++)
        {
            StationedUnits u = originalStationedUnits[i];
            long ownerUid = u.PlayerUid;
            if (!uniqueIdentifiers.ContainsKey(ownerUid))
            {
                uniqueIdentifiers[ownerUid] = (u.NetworkPlayerName != null ? u.NetworkPlayerName : Player.GetDisplayName(ownerUid));
            }
        }

        List<StationedUnits> newStationedUnits = new List<StationedUnits>();
        //now spawn the unique values when sorting out which map points the units belong to.
        foreach (KeyValuePair<long, string> item in uniqueIdentifiers)
        {
            long ownerUid = item.Key;
            List<StationedUnits> temp = new List<StationedUnits>();
            // For the current owner, an entry at an (X, Y) already in temp appends its units to
            // that entry. Any other entry starts a new one through StationedUnits.Create, using
            // the owner's resolved name.
            for (int i = 0, n = originalStationedUnits.Count; i < n; i++)
            {
                StationedUnits u = originalStationedUnits[i];
                long playerUid = u.PlayerUid;
                if (ownerUid == playerUid)
                {
                    bool foundList = false;
                    int count = temp.Count;
                    if (count > 0)
                    {
                        for(int j = 0; j < count; j++)
                        {
                            if (temp[j].X == u.X && temp[j].Y == u.Y)
                            {
                                temp[j].units.AddRange(u.units);
                                foundList = true;
                            }
                        }
                    }
                    if(!foundList)
                    {
                        temp.Add(StationedUnits.Create(u.X, u.Y, ownerUid, item.Value, u.NetworkPlayerIcon, u.units));
                    }
                }
            }
            newStationedUnits.AddRange(temp);
        }

        // Merges units by Name inside each entry. For [A 5, B 2, A 3], j = 0 folds the A at index
        // 2 into the first A, giving [A 8, B 2].
        for (int i = 0; i < newStationedUnits.Count; i++)
        {
            for (int j = 0; j < newStationedUnits[i].units.Count; j++)
            {
                Unit u = newStationedUnits[i].units[j];
                int count = newStationedUnits[i].units.Count;
                if (j < count - 1)
                {
                    // k runs downward from the end, so RemoveAt(k) only shifts elements that have
                    // already been checked.
                    for (int k = count - 1; k > j; k--)
                    {
                        Unit otherUnit = newStationedUnits[i].units[k];
                        if (otherUnit.Name.Equals(u.Name))
                        {
                            // Adds into the Unit object at index j itself, so anything else
                            // holding that object sees the summed quantity.
                            u.Quantity += otherUnit.Quantity;
                            newStationedUnits[i].units.RemoveAt(k);
                        }
                    }
                }
            }
        }
        return newStationedUnits;
    }

    private void DonatedTroopsOnClick()
    {
        stationedTroopsButton.interactable = true;
        donatedTroopsButton.interactable = false;
        FlipButtonGraphics(false);
        UnityUtils.ClearGameObjectList(spawnPrefabs);
        // PopulateDonatedTroops resets and recounts both counters, so it must run before
        // HandleDonatedPanelHeader displays them.
        PopulateDonatedTroops();

        StationedPanelHeader.gameObject.SetActive(false);
        DonatedPanelHeader.gameObject.SetActive(true);
        HandleDonatedPanelHeader();
    }

    private void HandleDonatedPanelHeader()
    {
        Player player = Player.GetCurrentPlayer();
        deployedTroopValued.text = CostUtils.LargeValueFormat(donatedTroops);
        Stat stat = player.CalculateStat("march_stationed_units_limit");
        // The cast to int drops any fraction of the stat. The text then reads, for example, "2 /
        // 5".
        int max = (int)stat.Value;
        deployLimit.text = stationedDeploymentCount + " / " + max;
    }

    public void DestroyDonatedPanelHeader(long troopCount)
    {
        // Keeps the donated counters in step after one deployment is recalled, without rebuilding
        // the list.
        donatedTroops -= troopCount;
        stationedDeploymentCount--;
        HandleDonatedPanelHeader();
    }

    private void StationedTroopsOnClick()
    {
        stationedTroopsButton.interactable = false;
        donatedTroopsButton.interactable = true;
        FlipButtonGraphics(true);
        UnityUtils.ClearGameObjectList(spawnPrefabs);
        // The rows are rebuilt before the header is switched and its capacity figures are
        // refreshed.
        PopulateStationedUnits();

        StationedPanelHeader.gameObject.SetActive(true);
        DonatedPanelHeader.gameObject.SetActive(false);
        HandleStationedPanelHeader();
    }

    private void FlipButtonGraphics(bool isStationed)
    {
        // The active tab shows its bottom bar and lights, uses white text and hides its background
        // image. The other tab gets the opposite, with the inactive text colour.
        stationedBottom.gameObject.SetActive(isStationed);
        stationedLights.gameObject.SetActive(isStationed);
        stationedText.color = isStationed ? Color.white : TextUtils.inactiveColor;
        stationedBackground.enabled = !isStationed;

        donatedBottom.gameObject.SetActive(!isStationed);
        donatedLights.gameObject.SetActive(!isStationed);
        donatedText.color = isStationed ? TextUtils.inactiveColor : Color.white;
        donatedBackground.enabled = isStationed;
    }

    private void OnDisable()
    {
        // Rows are destroyed while the panel is hidden, and OnEnable builds them again.
        UnityUtils.ClearGameObjectList(spawnPrefabs);

        GameSession session = GameSession.GetCurrentSession();
        if (session != null)
        {
            INotificationProcessor processor = session.netProcessor.GetNotificationProcessor("march");
            // A new EventHandler for the same instance and method equals the subscribed one, so
            // this removes the subscription.
            processor.OnNotificationProcessed -= new EventHandler(OnMarchNotificationEvent);
        }
    }

    public void OnMarchNotificationEvent(object sender, EventArgs e)
    {
        NetworkNotificationEvent args = e as NetworkNotificationEvent;
        MarchNotification notification = args.BaseNotification as MarchNotification;
        if (notification != null)
        {
            // Only these assist and station-return sources rebuild the active tab. Other march
            // notifications, and events that carry no MarchNotification, are ignored.
            switch (notification.source)
            {
                case NotificationSource.InteractAssist:
                case NotificationSource.StationReturning:
                case NotificationSource.ReceivedAssist:
                case NotificationSource.AssistDeparted:
                    UpdatePanelInfo();
                    break;
            }
        }
    }

    public void OnButtonCloseClick()
    {
        ActivityManager.Back();
    }

    public override bool BlockInput()
    {
        return true;
    }

    public override bool PreventManualClose()
    {
        return false;
    }
}
