/*
 * Lets the player scan the map for sectors of a chosen kind and level within their Satellite
 * Uplink's range, and lists the results by distance and level. The location dropdown picks a kind
 * by index 0 to 11. Each change rebuilds the level dropdown from the options captured in Start,
 * trimmed to the levels that kind has and to whether it offers a High Level entry. UpdateList
 * turns both dropdown values into subtype strings, sends them through a LocationScanTask, and
 * greys out the controls until OnLocationsReceived fills the scroll view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class SectorScanningPanel : MonoBehaviour 
{
	public Dropdown locationDropdown;
	public Image locationDropdownArrow;
	public Dropdown levelDropdown;
	public Image levelDropdownArrow;
	public Button updateListButton;
	public GameObject spinner;
	public Text infoText;
	public Text nothingFoundText;
	public GameObject noSatelliteUplinkContainer;
	public Button showMeButton;
	public Transform scrollview;
	public GameObject listComponent;

	/// <summary>
	/// Rows for the current results, cleared before each new result set or when nothing is found.
	/// </summary>
	List<GameObject> scrollElements = new List<GameObject>();
	/// <summary>
	/// Full level option list as set in the scene, copied once in Start. Each rebuild trims a fresh
	/// copy, so options removed for one location kind return for another.
	/// </summary>
	List<Dropdown.OptionData> originalList = new List<Dropdown.OptionData>();

	/// <summary>
	/// The {0} placeholder is filled with the integer scan range in UpdateScanRange.
	/// </summary>
	[Translate("Your Satellite Uplink can scan the area around your main Facility to detect resources and special sectors.\n\nYour scan range is <color=#FFAC4B><b>{0} Sectors.</b></color>")]
	public const string scanningBasicInfo = "scanning_basic_info";
	
	void Start()
	{
		// Must run before UpdateLevelDropdown, which builds its lists from originalList.
		originalList.AddRange(levelDropdown.options);
		
        locationDropdown.onValueChanged.AddListener(delegate { 
			UpdateLevelDropdown();
		});
		UpdateLevelDropdown();

		updateListButton.onClick.AddListener(UpdateList);
		showMeButton.onClick.AddListener(OnShowMeClick);
	}
	
	/// <summary>
	/// Without a Satellite Uplink of level 1 or more, it disables scanning, clears old results and
	/// shows the no-uplink notice. Otherwise it refreshes the range text and re-enables the
	/// controls, but only if the notice or the nothing-found text was showing.
	/// </summary>
	void OnEnable()
	{
		var home = Player.GetCurrentHome();
		var satellite = home.GetStructureByBuildingType(StructureType.SatelliteUplink);

		if(satellite == null || satellite.Level == 0)
		{
			ButtonUtils.ChangeButtonType(ButtonType.Disabled, updateListButton);
			nothingFoundText.gameObject.SetActive(false);
			infoText.gameObject.SetActive(false);
			UnityUtils.ClearGameObjectList(scrollElements);
			noSatelliteUplinkContainer.SetActive(true);
			return;
		}
		else
		{
			UpdateScanRange();

			if(noSatelliteUplinkContainer.activeSelf || nothingFoundText.gameObject.activeSelf)
			{
				ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, updateListButton);
				noSatelliteUplinkContainer.SetActive(false);
				nothingFoundText.gameObject.SetActive(false);
				infoText.gameObject.SetActive(true);
			}
		}
	}
	
	void UpdateScanRange()
	{
		var scanStat = Player.GetCurrentPlayer().CalculateStat("scan_range");
		// The stat value is truncated to an int, so a range of 7.9 displays as 7.
		var scanRange = (int)scanStat.Value;
		infoText.text = string.Format(LanguageContext.GetScriptLanguageEntry(scanningBasicInfo), scanRange);
	}

	void UpdateLevelDropdown()
	{
		WorldLocationBaseType type = WorldLocationBaseType.AbandonedWarehouse;
        // Index 10 has subtype strings with a letter suffix. Adding "a" to the level-1 string
        // gives a name that maps to the base type.
        if (locationDropdown.value == 10)
        {
			type = EnumUtils.GetWorldLocationBaseType(FindSubtype(locationDropdown.value, 1) + "a");
        }
        else
        {
			type = EnumUtils.GetWorldLocationBaseType(FindSubtype(locationDropdown.value, 1));
		}

        // Neutronium veins have no levels, so the level dropdown is hidden.
        if (type == WorldLocationBaseType.NeutroniumVein)
		{
			levelDropdown.gameObject.SetActive(false);
			return;
		}
		else
		{
			levelDropdown.gameObject.SetActive(true);
		}

		var newList = new List<Dropdown.OptionData>();
		newList.AddRange(originalList);

		var removeFromIndex = -1;
		var hasHighLevel = false;
		// removeFromIndex is the number of options kept, counted without the High Level entry.
		// Index 0 is "All" and index 1 is "High Level". For example, Farm gives 7, raised to 8:
		// All, High Level, levels 1 to 6. Aliens gives 10 with High Level removed: All plus levels
		// 1 to 9.
		switch(type)
		{
			case WorldLocationBaseType.Farm:
			case WorldLocationBaseType.OilField:
			case WorldLocationBaseType.AlloyMine:
			case WorldLocationBaseType.AbandonedWarehouse:
			case WorldLocationBaseType.NeutroniumMeteor:
				removeFromIndex = 7;
				hasHighLevel = true;
				break;

			case WorldLocationBaseType.ShardSector:
			case WorldLocationBaseType.BlackOpsSector:
				removeFromIndex = 6;
				hasHighLevel = true;
				break;

			case WorldLocationBaseType.Invader:
				removeFromIndex = 9;
				hasHighLevel = true;
				break;

			case WorldLocationBaseType.Aliens:
				removeFromIndex = 10;
				break;

			case WorldLocationBaseType.CrashedDropship:
				removeFromIndex = 11;
				break;

			case WorldLocationBaseType.CovertTestingStation:
				removeFromIndex = 6;
				hasHighLevel = true;
				break;

			case WorldLocationBaseType.NeutroniumVein:
			default:
				return;
		}

		if (removeFromIndex < 0) return;

		if(hasHighLevel == true)
			removeFromIndex++;

		UpdateOptions(newList, removeFromIndex, hasHighLevel);
	}

	/// <summary>
	/// RemoveRange throws if index exceeds the list size, so the scene's option list must hold at
	/// least as many entries as the largest index used.
	/// </summary>
	private void UpdateOptions(List<Dropdown.OptionData> optionList, int index, bool hasHighLevel)
	{
		if(hasHighLevel == false && optionList.Count >= 1) optionList.RemoveAt(1); //remove "High Level"
		optionList.RemoveRange(index, optionList.Count - index);

		levelDropdown.ClearOptions();
		levelDropdown.AddOptions(optionList);
		levelDropdown.RefreshShownValue();
	}

	/// <summary>
	/// Must match the hasHighLevel cases in UpdateLevelDropdown, because UpdateList uses it to read
	/// the level dropdown with the same layout.
	/// </summary>
	private bool HasHighLevel(WorldLocationBaseType locationType)
	{
		switch(locationType)
		{
			case WorldLocationBaseType.Farm:
			case WorldLocationBaseType.OilField:
			case WorldLocationBaseType.AlloyMine:
			case WorldLocationBaseType.AbandonedWarehouse:
			case WorldLocationBaseType.NeutroniumMeteor:
			case WorldLocationBaseType.ShardSector:
			case WorldLocationBaseType.BlackOpsSector:
			case WorldLocationBaseType.CovertTestingStation:
			case WorldLocationBaseType.Invader:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Maps a location dropdown index to a base type. The same index order is used by FindSubtype.
	/// </summary>
	private WorldLocationBaseType GetLocationType(int locationValue)
	{
		switch(locationValue)
		{
			case 0: return WorldLocationBaseType.AbandonedWarehouse;
			case 1: return WorldLocationBaseType.AlloyMine;
			case 2: return WorldLocationBaseType.OilField;
			case 3: return WorldLocationBaseType.Farm;
			case 4: return WorldLocationBaseType.NeutroniumMeteor;
			case 5: return WorldLocationBaseType.ShardSector;
            case 6: return WorldLocationBaseType.NeutroniumVein;
            case 7: return WorldLocationBaseType.Aliens;
			case 8: return WorldLocationBaseType.BlackOpsSector;
			case 9: return WorldLocationBaseType.CrashedDropship;
			case 10: return WorldLocationBaseType.CovertTestingStation;
			case 11: return WorldLocationBaseType.Invader;
			default: throw new ArgumentException("Location dropdown value [" + locationValue + "] not mapped to a location type!");
		}
	}

	/// <summary>
	/// Converts the level dropdown value into a level. For kinds with High Level, value 0 is All, 1
	/// is High Level, and 2 and above map to level value minus 1. For example, Farm with value 3
	/// requests "farm_2".
	/// </summary>
	void UpdateList()
	{
		var type = locationDropdown.value;
		var level = levelDropdown.value;

		var types = new List<string>();
		var locationType = GetLocationType(type);
		if(HasHighLevel(locationType) && levelDropdown.value > 1)
		{
			level--; //First is "ALL" next is "High Level"
		}

		// With "All", it requests every subtype of the base type, found through its level-1
		// subtype string.
		if(level == 0)
		{
			if(type == 10)
            {
				WorldLocationBaseType locType = EnumUtils.GetWorldLocationBaseType(FindSubtype(type, 1) + "a");
				types.AddRange(EnumUtils.GetLocationSubtypes(locType));
            }
            else
            {
				WorldLocationBaseType locType = EnumUtils.GetWorldLocationBaseType(FindSubtype(type, 1));
				types.AddRange(EnumUtils.GetLocationSubtypes(locType));
			}
		}
		else if(HasHighLevel(locationType) && levelDropdown.value == 1)
		{
			types.AddRange(EnumUtils.GetHighLevelLocationSubtypes(locationType));
		}
		else if(type == 9 && level == 10) //special case for CrashedDropship
        {
			types.Add("crashed_dropship_10a");
			types.Add("crashed_dropship_10b");
		}
		else if(type == 10) //special case for covert testing station
        {
			string subtype = FindSubtype(type, level);
			types.Add(subtype + "a");
			types.Add(subtype + "b");
			types.Add(subtype + "c");
			types.Add(subtype + "d");
        }
		else
		{
			types.Add(FindSubtype(type, level));
		}
		
		//Send API Request
		var locationScanTask = new LocationScanTask(types.ToArray());
		// The controls stay greyed out until this callback runs.
		locationScanTask.OnLocationsReceived += OnLocationsReceived;
		locationScanTask.Execute();
		StyleScanning(true);
	}
	
	void OnLocationsReceived(object sender, EventArgs e)
	{
		// The result list arrives as the event sender; anything other than a List<Location> is
		// treated as no results.
		var resultlList = sender as List<Location>;
		
		StyleScanning(false);
		infoText.gameObject.SetActive(false);
		
		if(resultlList == null || resultlList.Count <= 0)
		{
			UnityUtils.ClearGameObjectList(scrollElements);
			nothingFoundText.gameObject.SetActive(true);
			return;
		}
		
		nothingFoundText.gameObject.SetActive(false);

		PopulateList(resultlList);
	}
	
	void StyleScanning(bool isScanning)
	{
		var type = isScanning ? ButtonType.Disabled : ButtonType.PrimaryActive;
		ButtonUtils.ChangeButtonType(type, updateListButton);
		
		levelDropdown.captionText.color = isScanning ? TextUtils.inactiveColor : Color.white;
		levelDropdownArrow.color = isScanning ? TextUtils.inactiveColor : Color.white;
		
		locationDropdown.captionText.color = isScanning ? TextUtils.inactiveColor : Color.white;
		locationDropdown.captionImage.color = isScanning ? TextUtils.inactiveColor : Color.white;
		locationDropdownArrow.color = isScanning ? TextUtils.inactiveColor : Color.white;
		
		spinner.SetActive(isScanning);
	}
	
	/// <summary>
	/// Builds the subtype string for an index and level, such as index 3 with level 4 giving
	/// "farm_4". Level 0 returns empty. Neutronium ignores the level.
	/// </summary>
	string FindSubtype(int locationTypeIdentifier, int level)
	{
		if(level == 0)
			return string.Empty;

		string subtype = "";
		
		switch(locationTypeIdentifier)
		{
			case 0: subtype = "abandoned_warehouse_" + level; break;
			case 1: subtype = "alloy_mine_" + level; break;
			case 2: subtype = "oil_field_" + level; break;
			case 3: subtype = "farm_" + level; break;
			case 4: subtype = "neutronium_meteor_" + level; break;
			case 5: subtype = "shard_sector_" + level; break;
			case 6: subtype = "neutronium"; break;
			case 7: subtype = GetAlienLocationSubtype(level); break;
			case 8: subtype = "black_ops_sector_" + level; break;
			case 9: subtype = "crashed_dropship_" + level; break;
			case 10: subtype = "covert_testing_station" + "_" + level; break;
			case 11: subtype = "invader_" + level; break;
			default: subtype = string.Empty; break;
		}
		
		return subtype;
	}
	
	/// <summary>
	/// Alien levels 1 to 5 are landing sites and 6 to 8 are invaded cities. Level 9 and above all
	/// map to "invasion_bastion_9".
	/// </summary>
	string GetAlienLocationSubtype(int level)
	{
		if(level < 6) return "invasion_ufo_landing_site_" + level;
		if(level < 9) return "invasion_invaded_city_" + level;
		return "invasion_bastion_9";
	}
	
	void PopulateList(List<Location> locationsList)
	{
		UnityUtils.ClearGameObjectList(scrollElements);
		
		var sortedList = SortList(locationsList);

		foreach(Location loc in sortedList)
		{
			var element = UnityUtils.Instantiate2D(listComponent, scrollview.gameObject);
			var elementComponent = element.GetComponent<SectorScanningComponent>();
			elementComponent.Init(loc);
			scrollElements.Add(element);
		}
		
	}

	/// <summary>
	/// Sorts a copy of a list of locations by distance to the player's home, then by level:
	/// ascending for alien and black ops sectors, descending for all others.
	/// </summary>
	/// <param name="locationList">List of locations to sort</param>
	/// <returns>Sorted copy of the locations</returns>
	List<Location> SortList(List<Location> locationList)
	{
		if (locationList == null || locationList.Count <= 0)
			return locationList;

		var sortedList = new List<Location>();
		sortedList.AddRange(locationList);

		var currentPlayerHome = Player.GetCurrentHome();
		sortedList.Sort((x, y) => GetDistance(x, currentPlayerHome).CompareTo(GetDistance(y, currentPlayerHome)));

		// The level sort direction is chosen from the first location's type only.
		var locationType = EnumUtils.GetWorldLocationBaseType(locationList[0].Subtype);

		if (locationType == WorldLocationBaseType.Aliens || locationType == WorldLocationBaseType.BlackOpsSector)
		{
			sortedList.Sort((x, y) => x.Level.CompareTo(y.Level));
		}
		else
		{
			sortedList.Sort((x, y) => y.Level.CompareTo(x.Level));
		}

		return sortedList;
	}


	void OnShowMeClick()
	{
		// If the city view is not showing, it switches to the city and defers the camera move
		// until the state changes. GoToPlot then unsubscribes itself, so it runs once.
		var stateManager = UIController.GetUIController().mainHudPanel.hudStateManager;
		if (stateManager != null)
		{
			if (stateManager.State != HudState.City)
			{
				stateManager.ShowCity();
				stateManager.OnStateChanged += GoToPlot;
			}
			else
			{
				GoToPlot(stateManager.State);
			}
		}
	}

	void GoToPlot(HudState state)
	{
		var stateManager = HudStateManager.Get();

		if (stateManager == null)
			return;

		stateManager.OnStateChanged -= GoToPlot;
		var playerHome = Player.GetCurrentHome();
		CityUtils.GoToHighestLevelStructure(playerHome, StructureType.SatelliteUplink);
	}

	/// <summary>
	/// Straight-line distance in map units; for example, a location at (3,4) with home at (0,0)
	/// gives 5.
	/// </summary>
	public static float GetDistance(Location location, City home)
	{
		int xDistance = (location.X - home.X) * (location.X - home.X); 
		int yDistance = (location.Y - home.Y) * (location.Y - home.Y);
		return Mathf.Sqrt(xDistance + yDistance);
	}
	
	void OnSearchButtonClick()
	{
		UpdateList();
	}
}
