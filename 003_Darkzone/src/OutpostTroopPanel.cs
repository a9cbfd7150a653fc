/*
 * Shows the troops of an outpost together with those of its city, grouped by owner. OnEnable fills
 * the summary texts, which are the outpost's troop count against its capacity and the combined
 * power including any outpost hero. It then merges the outpost and city unit lists and spawns one
 * header per owner, with a row for each of that owner's units under it. Headers are kept in a list
 * that OnDisable passes to UnityUtils.ClearGameObjectList, so Refresh rebuilds by disabling and
 * then enabling. setOutpost must be called before the panel is enabled, or the panel is left
 * unfilled.
 */
using MeltaTro.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;

public class OutpostTroopPanel : WindowPanel
{
    public Text totalTroopsValue;
    public Text powerValue;
    public GameObject heroPanel;
    public Image heroIcon;
    public Text troopCapacity;
    public Slider troopSlider;

    public GameObject troopHeaderPrefab;
    public Transform scrollViewSpawnArea;
    public GameObject troopPrefab;

    /// <summary>
    /// While this is null, OnEnable returns at once and no text or row is filled.
    /// </summary>
    public Structure outpost = null;

    /// <summary>
    /// Holds only the headers; unit rows are parented under each header's units panel instead of
    /// being tracked here.
    /// </summary>
    List<GameObject> spawnPrefabs = new List<GameObject>();

    void OnEnable()
    {
        if (outpost == null)
        {
            return;
        }
        long cityTroopCount = outpost.City.GetTotalUnitCount();
        long outpostTroopCount = outpost.GetTotalUnitCount();
        long troopCap = outpost.GetUnitCapacity(Player.GetCurrentPlayer());
        this.troopCapacity.text = CostUtils.LargeValueFormat(outpostTroopCount) + " / " + CostUtils.LargeValueFormat(troopCap);
        // The total adds city and outpost troops, while the capacity text counts only the outpost,
        // e.g. 1200 city and 300 outpost troops show 1500 here and "300 / cap" above.
        this.totalTroopsValue.text = CostUtils.LargeValueFormat(cityTroopCount + outpostTroopCount);
        long cityTroopPowerCount = outpost.City.GetTotalUnitPower();
        long outpostTroopPowerCount = outpost.GetTotalUnitPower();

        Hero hero = null;
        if (outpost.HasHero())
        {
            hero = outpost.GetHero();
        }

        long heroPower = 0;
        if (hero != null)
        {
            this.heroPanel.SetActive(true);
            heroPower = hero.GetCurrentPower();
            HeroAvatarType avatar = hero.GetAvatar();
            this.heroIcon.sprite = ResourceManager.GetHeroLargeSpriteResource(EnumUtils.GetHeroLargeAvatarSpriteName(avatar));
        }
        else
        {
            this.heroPanel.SetActive(false);
        }
        // Hero power stays 0 when the outpost has no hero.
        this.powerValue.text = CostUtils.LargeValueFormat(cityTroopPowerCount + outpostTroopPowerCount + heroPower);
        troopSlider.value = CostUtils.UpdateSlider(outpostTroopCount, troopCap);
        List<Unit> outpostUnits = outpost.GetFullUnitList();
        List<Unit> cityUnits = outpost.City.GetUnits();
        // Outpost units come first and city units after, and the index in this merged order later
        // sets each row's color.
        List<Unit> totalUnits = new List<Unit>(outpostUnits.Count + cityUnits.Count);
        totalUnits.AddRange(outpostUnits);
        totalUnits.AddRange(cityUnits);

        // The first unit seen for an owner supplies the name, preferring NetworkOwnerName and
        // falling back to Player.GetDisplayName.
        Dictionary<long, string> names = new Dictionary<long, string>();
        for (int i = 0; i < totalUnits.Count; i++)
        {
            Unit unit = totalUnits[i];
            long ownerId = totalUnits[i].Owner;
            if (!names.ContainsKey(ownerId))
            {
                names[ownerId] = unit.NetworkOwnerName != null ? unit.NetworkOwnerName : Player.GetDisplayName(ownerId);
            }
        }

        Player player = Player.GetCurrentPlayer();

        Hero currentHero = player.GetHero();

        if (currentHero == null)
        {
            // Lets the current player's header still show a hero avatar when their hero has been
            // captured.
            currentHero = player.GetHeroCapturedByEnemy();
        }

        foreach (KeyValuePair<long, string> name in names)
        {
            long ownerUid = name.Key;
            // Find always matches, because every key in names came from a unit in totalUnits.
            int ownerAvatarId = ownerUid == player.UniqueId && currentHero != null ? currentHero.Icon : totalUnits.Find(u => u.Owner == ownerUid).NetworkOwnerIcon;
            GameObject headerGo = SpawnUnitHeaderUIPrefab(scrollViewSpawnArea, ownerUid, ownerAvatarId, name.Value);
            spawnPrefabs.Add(headerGo);
            var headerPanel = headerGo.GetComponent<ComponentPanelOutpostDonatedTroops>();
            long troopTotal = 0;
            for (int i = 0; i < totalUnits.Count; i++)
            {
                Unit unit = totalUnits[i];
                if (unit.Owner == ownerUid)
                {
                    GameObject troopsGo = SpawnUnitUIPrefab(headerPanel.unitsPanel.transform, unit, ownerUid);
                    troopTotal += unit.Quantity;
                    // Parity follows the index in the merged list, not the row's position under
                    // its header, so an owner with units at indices 0 and 2 gets two even-colored
                    // rows in a row.
                    if (i % 2 == 0)
                    {
                        troopsGo.GetComponent<ComponentPanelOutpostUnits>().background.GetComponent<Image>().color = TextUtils.evenColor;
                    }
                    else
                    {
                        troopsGo.GetComponent<ComponentPanelOutpostUnits>().background.GetComponent<Image>().color = TextUtils.oddColor;
                    }
                }
            }
            // Sums that owner's quantities across both the outpost and the city.
            headerPanel.SetTroopTotal(troopTotal);
        }
    }

    GameObject SpawnUnitHeaderUIPrefab(Transform transform, long playerId, int playerAvatarId, string playerName)
    {
        GameObject go = UnityUtils.InstantiateFromPrefab(troopHeaderPrefab, transform);
        ComponentPanelOutpostDonatedTroops headerPanel = go.GetComponent<ComponentPanelOutpostDonatedTroops>();
        var player = Player.GetCurrentPlayer();

        String pName = playerName;

        // The current player's header shows their own name and hides the dismiss button, and other
        // owners' headers show it.
        if (player.UniqueId == playerId)
        {
            pName = player.GetName();
            headerPanel.dismissButton.gameObject.SetActive(false);
        }
        else
        {
            headerPanel.dismissButton.gameObject.SetActive(true);
        }

        headerPanel.ShowUnitHeader(outpost, playerId, playerAvatarId, pName);
        return go;
    }

    GameObject SpawnUnitUIPrefab(Transform transform, Unit unit, long playerId)
    {
        GameObject go = UnityUtils.InstantiateFromPrefab(troopPrefab, transform);
        ComponentPanelOutpostUnits unitRow = go.GetComponent<ComponentPanelOutpostUnits>();
        unitRow.SetUnitData(unit.Name, unit.Quantity);
        return go;
    }

    /// <summary>
    /// Calling OnEnable alone would spawn a second set of headers beside the old ones.
    /// </summary>
    public void Refresh()
    {
        OnDisable();
        OnEnable();
    }

    void OnDisable()
    {
        UnityUtils.ClearGameObjectList(spawnPrefabs);
    }

    /// <summary>
    /// Only stores the structure; the panel is rebuilt on the next enable or Refresh.
    /// </summary>
    public void setOutpost(Structure outpost)
    {
        this.outpost = outpost;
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
