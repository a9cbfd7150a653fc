/*
 * Fills one outpost row of a player profile from the values passed to Init: the subtype picks the
 * icon, the given material goes on the background, and the level follows the localized generic
 * level label.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;

public class PlayerProfileOutpostComponent : MonoBehaviour
{
    public Image icon;
    public Text level;
    public Text cityName;
    public Image background;

    public void Init(CityCoreSubtype outpostSubtype, string cityNameString, int levelValue, Material outpostMaterial)
    {
        MarchResources marchResources = ResourceManager.GetMarchResources();

        // Any subtype other than outpost_harvest gets the strategic icon.
        if (outpostSubtype == CityCoreSubtype.outpost_harvest)
        {
            icon.sprite = marchResources.iconOutpostHarvest;
        }
        else
        {
            icon.sprite = marchResources.iconOutpostStrategic;
        }

        background.material = outpostMaterial;
        level.text = LanguageContext.GetScriptLanguageEntry("level_generic_text") + " " + levelValue;
        cityName.text = cityNameString;
    }
}
