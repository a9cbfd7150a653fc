/*
 * Fills one row of the sector-scan list from a world location, with an icon chosen by the
 * location's base type, its name, its level where one applies, its coordinates and a travel
 * button. Clicking travel closes the activity without arguments other than false and zooms the
 * world map to the stored coordinates. Neutronium veins use a large name layout with no level, and
 * every other type uses the smaller name with its level.
 */
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using JetBrains.Annotations;
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Location = MeltaTro.Data.Location;

public class SectorScanningComponent : MonoBehaviour
{
    public Image icon;
    public Text bigLocationName;
    public Text locationName;
    public Text level;
    public Text locationCoords;
    public Button travelButton;
    
    /// <summary>
    /// Integer map coordinates stored in a Vector2 and cast back to int in OnTravelClick.
    /// </summary>
    private Vector2 theCoords;
    
    public void Init(Location location)
    {
        icon.sprite = GetIcon(EnumUtils.GetWorldLocationBaseType(location.Subtype));

        theCoords = new Vector2(location.X, location.Y);
        travelButton.onClick.AddListener(OnTravelClick);
        
        HandleName(location);

        locationCoords.text = "[" + location.X + ", " + location.Y + "]";
    }

    void OnTravelClick()
    {
        ActivityManager.Close(false);
        GameScene game = GameScene.Get();
        game.worldMapController.ZoomToLocation((int)theCoords.x, (int)theCoords.y);
    }

    private void HandleName(Location location)
    {
        // Veins show only the large name. Any other type shows the small name and its level; for
        // example, a level 5 farm shows the localized level word followed by " 5".
        if (EnumUtils.GetWorldLocationBaseType(location.Subtype) == WorldLocationBaseType.NeutroniumVein)
        {
            locationName.enabled = false;
            level.enabled = false;
            bigLocationName.enabled = true;
            
            bigLocationName.text = LanguageContext.GetServerLanguageEntry(location.Name);
        }
        else
        {
            locationName.enabled = true;
            level.enabled = true;
            bigLocationName.enabled = false;
            
            locationName.text = LanguageContext.GetServerLanguageEntry(location.Name);
            level.text = LanguageContext.GetScriptLanguageEntry("level_generic_text") + " " + location.Level;
        }
    }

    private Sprite GetIcon(WorldLocationBaseType locationType)
    {
        // Resource sites map to currency sprites, and the remaining listed types map to location
        // sprites. Meteors and veins share the neutronium icon. Any type not listed returns null,
        // which leaves the Image with no sprite.
        switch (locationType)
        {
            case WorldLocationBaseType.AbandonedWarehouse:
                return ResourceManager.GetCurrencySpriteResource("resource_tech");
            case WorldLocationBaseType.AlloyMine:
                return ResourceManager.GetCurrencySpriteResource("resource_alloy");
            case WorldLocationBaseType.Farm:
                return ResourceManager.GetCurrencySpriteResource("resource_food");
            case WorldLocationBaseType.OilField:
                return ResourceManager.GetCurrencySpriteResource("resource_oil");
            case WorldLocationBaseType.NeutroniumMeteor:
            case WorldLocationBaseType.NeutroniumVein:
                return ResourceManager.GetCurrencySpriteResource("resource_neutronium");
            case WorldLocationBaseType.ShardSector:
                return ResourceManager.GetCurrencySpriteResource("currency_premium");
            case WorldLocationBaseType.Aliens:
                return ResourceManager.GetLocationSpriteResource("icon_alienactivity");
            case WorldLocationBaseType.BlackOpsSector:
                return ResourceManager.GetLocationSpriteResource("icon_blackops_flat");
            case WorldLocationBaseType.CrashedDropship:
                return ResourceManager.GetLocationSpriteResource("icon_downeddropship");
            case WorldLocationBaseType.CovertTestingStation:
                return ResourceManager.GetLocationSpriteResource("icon_coverttestingstation");
            case WorldLocationBaseType.Invader:
                return ResourceManager.GetLocationSpriteResource("icon_invader");
            default:
                return null;
        }
    }
}
