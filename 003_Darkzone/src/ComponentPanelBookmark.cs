/*
 * Fills one read-only list row from either the mothership location or a player city, setting the
 * icon, name, optional level and coordinates written as "[x, y]". The coordinates are stored so
 * that the travel button, wired once in Awake, can zoom the world map to them and then close the
 * activity.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using Location = MeltaTro.Data.Location;

public class ComponentPanelBookmark : MonoBehaviour
{
    //Holders for data inside of the prefab
    public Image bookmarkIcon;
    public Text bookmarkName;
    public Text bookmarkCoordinates;
    public Text levelText;
    public Button travelButton;

    /// <summary>
    /// Written by either Init and read by UpdateMapPosition when the travel button fires.
    /// </summary>
    private int x;
    private int y;

    public void Awake()
    {
        travelButton.onClick.AddListener(() => { UpdateMapPosition(); });
    }
    
    public void Init(Location location)
    {
        MarchResources marchResources = ResourceManager.GetMarchResources();

        x = location.X;
        y = location.Y;
        
        // The mothership row never shows a level.
        levelText.gameObject.SetActive(false);
        
        //set icon 
        RectTransform rect = bookmarkIcon.rectTransform;
        // This fixed icon size is set only for the mothership sprite; Init(City) leaves the size
        // as it is.
        rect.sizeDelta = new Vector2(114.0f, 100.0f);
        bookmarkIcon.sprite = marchResources.iconMothership;
        
        //set name (server content so no translate call necessary )
        bookmarkName.text = LanguageContext.GetServerLanguageEntry(location.Name);
        
        //set coordinates
        bookmarkCoordinates.text = "[" + x + ", " + y + "]";
    }

    public void Init(City city)
    {
        MarchResources marchResources = ResourceManager.GetMarchResources();

        x = city.X;
        y = city.Y;
        
        // The level is hidden until a home or outpost city turns it back on. A city that is
        // neither keeps the prefab's icon and name text.
        levelText.gameObject.SetActive(false);
        
        //set icon
        if (city.IsHome())
        {
            bookmarkIcon.sprite = marchResources.iconCity;
            levelText.gameObject.SetActive(true);
            // The home city's level is its Headquarters structure level; for example, a level 7
            // headquarters shows the localized level word followed by " 7".
            levelText.text = LanguageContext.GetScriptLanguageEntry("level_generic_text") + " " + city.GetStructureLevelByType(StructureType.Headquarters);
            
            bookmarkName.text = city.GetDisplayName();
        }
        else if (city.IsOutpost())
        {
            levelText.gameObject.SetActive(true);
            Structure outpost = city.GetOutpostStructure();
            levelText.text = LanguageContext.GetScriptLanguageEntry("level_generic_text") + " " + outpost.Level.ToString();
            
            // The outpost icon depends on which outpost subtype the city holds; if it holds
            // neither, the sprite is left unchanged.
            if (city.HasStructure(EnumUtils.GetStructureSubtype(StructureType.HarvestOutpost)))
            {
                bookmarkIcon.sprite = marchResources.iconOutpostHarvest;
            }
            else if (city.HasStructure(EnumUtils.GetStructureSubtype(StructureType.StrategicOutpost)))
            {
                bookmarkIcon.sprite = marchResources.iconOutpostStrategic;
            }

            bookmarkName.text = LanguageContext.GetScriptLanguageEntry("outpost_text") + " " + city.GetDisplayName();
        }
        
        //set coordinates
        bookmarkCoordinates.text = "[" + x + ", " + y + "]";
    }

    void UpdateMapPosition()
    {
        WorldSelectionController selectionController = WorldSelectionController.GetSelectionController();
        selectionController.controller.ZoomToLocation(x, y);
        ActivityManager.Close();
    }
}
