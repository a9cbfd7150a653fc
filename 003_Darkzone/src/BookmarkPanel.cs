/*
 * Drives a three-tab window that either lists rows spawned from prefabs into a scroll view (the
 * mothership plus saved bookmarks, or the player's cities) or swaps to a separate sector-scanning
 * container. Every tab click goes through ToggleTab, which records the state, passes each tab its
 * selected flag and repopulates. The list tabs first destroy the rows tracked in scrollElements,
 * so every spawned row must be added to that list. While the panel is enabled it listens to city
 * events and rebuilds the cities tab when construction or demolition completes or an outpost is
 * destroyed.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Bookmark;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Location = MeltaTro.Data.Location;
using Player = MeltaTro.Data.Player;

public class BookmarkPanel : WindowPanel
{
    [Translate("Main Facility", false)] public static readonly string facilityBookmarkTextTag = "facility_bookmark_name";
    [Translate("Bookmark", false)] public static readonly string defaultBookmarkTextTag = "default_bookmark_name";
    
    //Holders for the prefab types that will be spawned into the scrollable list
    public ComponentPanelBookmark scrollingElement;
    /// <summary>
    /// The plain prefab is used for the mothership and city rows, and the editable prefab for saved
    /// bookmarks.
    /// </summary>
    public ComponentPanelBookmarkEditable scrollingElementEditable;

    public RectTransform scrollView;

    public StandardTab mySectorsTab;
    public StandardTab bookmarksTab;
    public StandardTab scanningTab;

    public GameObject mainContainer;
    public GameObject sectorContainer;

    public SectorScanningPanel sectorScript;

    //List containing GameObjects that will be instantiated into the list
    private List<GameObject> scrollElements = new List<GameObject>();

    /// <summary>
    /// Records the visible tab so that city events only rebuild the list while the cities tab is
    /// showing.
    /// </summary>
    private PanelState panelState;
    private enum PanelState { Bookmarks, MySectors, SectorScan }  
    
    /// <summary>
    /// Tab listeners are added once, in Start, whereas event subscription and the tab reset happen
    /// on every enable.
    /// </summary>
    void Start()
    {
        //Set listeners for both buttons on button click
        mySectorsTab.GetButton().onClick.AddListener(() => { ToggleTab(PanelState.MySectors); });
        bookmarksTab.GetButton().onClick.AddListener(() => { ToggleTab(PanelState.Bookmarks); });
        scanningTab.GetButton().onClick.AddListener(() => { ToggleTab(PanelState.SectorScan); });
    }

    void OnEnable()
    {
        Player player = Player.GetCurrentPlayer();

        // OnDisable removes the handler under the same player and controller check.
        if (player != null && player.Controller != null)
        {
            //Gots to setup a listener for events so that we update in case we build or whatnot
            PlayerEvents.Get().CityEvent += OnCityEvent;
        }
        
        // The panel always reopens on the sector scan tab, whatever tab was showing when it
        // closed.
        panelState = PanelState.SectorScan;
        ToggleTab(panelState);
    }

    void OnDisable()
    {
        Player player = Player.GetCurrentPlayer();

        if (player != null && player.Controller != null)
        {
            PlayerEvents.Get().CityEvent -= OnCityEvent;
        }
    }
    private void ToggleTab(PanelState state)
    {
        panelState = state;
        
        // Only the tab matching state gets true; the other two get false.
        bookmarksTab.Init(state == PanelState.Bookmarks);
        mySectorsTab.Init(state == PanelState.MySectors);
        scanningTab.Init(state == PanelState.SectorScan);
        
        switch (state)
        {
            case PanelState.Bookmarks:
                PopulateBookmarks();
                break;
            case PanelState.MySectors:
                PopulateMyLocations();
                break;
            case PanelState.SectorScan:
                PopulateSectorScan();
                break;
        }
    }

    private void PopulateBookmarks()
    {
        mainContainer.SetActive(true);
        sectorContainer.SetActive(false);
        
        // Rows from the previous list are destroyed before new ones are spawned, so they do not
        // pile up across tab switches.
        ClearScrollElements();

        // The mothership row, when one exists, is spawned before any bookmark rows.
        Location mothership = WorldMapSecurableController.Get().GetMothership();
        if (mothership != null)
        {
            SpawnBookmarkComponent(mothership);
        }

        BookmarkManager bookManager = GameManager.Instance.BookmarkManager;
        List<Bookmark> bookmarks = bookManager.GetBookmarks(Player.GetCurrentPlayer());
        // A null bookmark list is treated as empty, which leaves the mothership row alone in the
        // list.
        if (bookmarks != null)
        {
            for (int i = 0; i < bookmarks.Count; i++)
            {
                Bookmark bookMark = bookmarks[i];
                SpawnEditableBookmarkComponent(bookMark, bookMark.x, bookMark.y);
            }
        }
    }

    private void PopulateMyLocations()
    {
        mainContainer.SetActive(true);
        sectorContainer.SetActive(false);
        
        ClearScrollElements();
        AddCities();
    }

    private void PopulateSectorScan()
    {
        // The scan tab spawns nothing and leaves scrollElements untouched; it only swaps which
        // container is active.
        mainContainer.SetActive(false);
        sectorContainer.SetActive(true);
    }

    private void AddCities()
    {
        Player player = Player.GetCurrentPlayer();

        List<City> cities = player.GetCities();

        // One plain row per city, in the order GetCities returns them.
        for (int i = 0; i < cities.Count; i++)
        {
            City city = cities[i];
            SpawnBookmarkComponent(city);
        }
    }

    /// <summary>
    /// The Location and City overloads differ only in which Init they call; both register the row
    /// in scrollElements so that the next clear destroys it.
    /// </summary>
    private void SpawnBookmarkComponent(Location location)
    {
        ComponentPanelBookmark componentPanelBookmark = UnityUtils.InstantiateFromPrefab(scrollingElement, scrollView);
        
        scrollElements.Add(componentPanelBookmark.gameObject);
        componentPanelBookmark.Init(location);
    }
    
    private void SpawnBookmarkComponent(City city)
    {
        ComponentPanelBookmark componentPanelBookmark = UnityUtils.InstantiateFromPrefab(scrollingElement, scrollView);
        
        scrollElements.Add(componentPanelBookmark.gameObject);
        componentPanelBookmark.Init(city);
    }

    private void SpawnEditableBookmarkComponent(Bookmark bookmark, int x, int y)
    {
        ComponentPanelBookmarkEditable componentPanelEditable = UnityUtils.InstantiateFromPrefab(scrollingElementEditable, scrollView);
        
        scrollElements.Add(componentPanelEditable.gameObject);
        componentPanelEditable.Init(bookmark, x, y);
    }

    /// <summary>
    /// ComponentPanelBookmarkEditable calls this through the main HUD's bookmarkPanel after
    /// removing the bookmark from the manager. Plain rows are skipped, and the first editable row
    /// whose GetBookmark equals the argument is removed from scrollElements and destroyed. The loop
    /// then stops, so the indexes that shift after Remove are never revisited. If no row matches,
    /// nothing changes.
    /// </summary>
    public void DeleteBookmark(Bookmark bookmark)
    {
        for (int i = 0; i < scrollElements.Count; i++)
        {
            if (scrollElements[i].GetComponent<ComponentPanelBookmark>() != null) continue;
            
            ComponentPanelBookmarkEditable editable = scrollElements[i].GetComponent<ComponentPanelBookmarkEditable>();
            if (editable.GetBookmark() == bookmark)
            {
                GameObject bookmarkRow = scrollElements[i].gameObject;
                scrollElements.Remove(scrollElements[i].gameObject);
                Destroy(bookmarkRow);
                break;
            }
        }
    }
    
    /// <summary>
    /// Acts as a toggle: it opens the panel as a new activity when the panel is not active and
    /// enabled, and otherwise closes the current activity.
    /// </summary>
    public void OnBookmarkButtonClick()
    {
        if (!isActiveAndEnabled)
        {
            ActivityManager.NewActivity(this);
        }
        else
        {
            ActivityManager.Close();
        }
    }

    public void OnBookmarkButtonBackClick()
    {
        ActivityManager.Back();
    }
    
    private void ClearScrollElements()
    {
        for (int i = 0; i < scrollElements.Count; i++)
        {
            Destroy(scrollElements[i].gameObject);
        }

        scrollElements.Clear();
    }

    public override bool BlockInput()
    {
        return true;
    }

    void OnCityEvent(object sender, EventArgs e)
    {
        // The cast assumes every CityEvent carries CityEventArgs; any other args type would throw
        // InvalidCastException.
        CityEventArgs args = (CityEventArgs) e;

        if (args.EventType == CityEventType.Complete || args.EventType == CityEventType.DemolishComplete || args.EventType == CityEventType.DestroyedOutpost)
        {
            // Only the cities tab shows city state, so the other tabs ignore the event.
            if (panelState == PanelState.MySectors)
            {
                PopulateMyLocations();
            }
        }
    }
}
