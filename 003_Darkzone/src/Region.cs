/*
 * Fills one region tile on the region map from a Realm. It sets the name, population, age,
 * controlling alliance, top player and leader texts, shows the home or padlock marker, and colours
 * the pips, arrow, world mesh and border by population. RegionController calls SetRegion right
 * after creating the tile, and OnRegionSelected opens the region report panel.
 */
using System;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.UI;

public class Region : MonoBehaviour {
    public Text regionName;
    public Text populationText;
    public Text leaderText;
    public Text rulingText;
    public Text playerText;
    public Text ageText;

    public GameObject isHomeRegion;
    public GameObject padlock;
    
    public SpriteRenderer[] populationPips;

    public SpriteRenderer arrow;
    public MeshRenderer borderRenderer;

    public MeshRenderer worldRenderer;

    private MeltaTro.Data.Realm realm;
    
    /// <summary>
    /// Fixed colour for pips above the realm's population level.
    /// </summary>
    private Color disabledPipColour = new Color(0.313f, 0.407f, 0.592f);

    public MeltaTro.Data.Realm GetRegion()
    {
        return realm;
    }

    public void SetRegion(MeltaTro.Data.Realm realm)
    {
        this.realm = realm;

        // The region is home when its uid matches the current player's realm uid. The home region
        // never shows a padlock; other regions show one only when RegionUtils reports them closed.
        if (MeltaTro.Data.Player.GetCurrentPlayer().realmUID.GetUniqueId() == realm.UniqueId)
        {
            isHomeRegion.gameObject.SetActive(true);
            padlock.gameObject.SetActive(false);
        }
        else
        {
            isHomeRegion.gameObject.SetActive(false);
            if (RegionUtils.IsClosedRegion(realm))
            {
                padlock.gameObject.SetActive(true);
            }
            else
            {
                padlock.gameObject.SetActive(false);
            }
        }
        
        regionName.text = realm.GetName();
        populationText.text = LanguageContext.GetScriptLanguageEntry("region_population") + " " + RegionUtils.GetPopulationTranslatedEntry(realm.Population);
        // Each label is wrapped in a secondaryHex colour tag and followed by a space and the
        // localized value.
        ageText.text = TextUtils.AddColorTags(LanguageContext.GetScriptLanguageEntry("region_age"), TextUtils.secondaryHex) + " " + RegionUtils.GetAgeTranslatedEntry(realm.Age);

        // A missing alliance, and below a missing top player, shows the unknown_text entry.
        if (realm.TopAllianceMold == null)
        {
            rulingText.text = TextUtils.AddColorTags(LanguageContext.GetScriptLanguageEntry("region_controlling_alliance"), TextUtils.secondaryHex) + " " + LanguageContext.GetScriptLanguageEntry("unknown_text");    
        }
        else
        {
            rulingText.text = TextUtils.AddColorTags(LanguageContext.GetScriptLanguageEntry("region_controlling_alliance"), TextUtils.secondaryHex) + " [" + realm.TopAllianceMold.tag + "] " + realm.TopAllianceMold.name;
        }

        if (realm.TopPlayerMold == null)
        {
            playerText.text = TextUtils.AddColorTags(LanguageContext.GetScriptLanguageEntry("region_top_player"), TextUtils.secondaryHex) + " " + LanguageContext.GetScriptLanguageEntry("unknown_text");
        }
        else
        {
            playerText.text = TextUtils.AddColorTags(LanguageContext.GetScriptLanguageEntry("region_top_player"), TextUtils.secondaryHex) + " " + realm.TopPlayerMold.name;
        }

        // A missing leader shows the contested_text entry instead of unknown_text.
        if (realm.LeaderMold == null)
        {
            leaderText.text = TextUtils.AddColorTags(LanguageContext.GetScriptLanguageEntry("region_leader"), TextUtils.secondaryHex) + " " + LanguageContext.GetScriptLanguageEntry("contested_text");
        }
        else
        {
            leaderText.text = TextUtils.AddColorTags(LanguageContext.GetScriptLanguageEntry("region_leader"), TextUtils.secondaryHex) + " " + realm.LeaderMold.name;
        }

        Color populationColour = RegionUtils.GetPopulationColor(realm.Population);
        populationText.color = populationColour;
        
        if (populationPips != null)
        {
            // The number of lit pips is the numeric population value plus one, capped at the pip
            // count. Example: value 2 with 5 pips lights pips 0 to 2 and gives the other two the
            // disabled colour; value 7 lights all 5.
            int populationIndex = Math.Min((int) realm.Population + 1, populationPips.Length);
            for (int i = 0; i < populationPips.Length; i++)
            {
                SpriteRenderer spriteRenderer = populationPips[i];
                spriteRenderer.color = i < populationIndex ? populationColour : disabledPipColour;
            }
        }

        arrow.color = populationColour;
        // Renderer.material gives each renderer its own material instance, so the tint does not
        // spread to other tiles that share the asset.
        worldRenderer.material.color = populationColour;
        borderRenderer.material.color = populationColour;
    }

    public void OnRegionSelected()
    {
        GameScene gameScene = GameScene.Get();
        if (gameScene == null)
        {
            // Without an active GameScene the selection does nothing.
            return;
        }

        ActivityManager.Show(gameScene.regionController.regionReportPanel, true);
    }
}
