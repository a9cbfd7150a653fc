/*
 * Outpost version of the city world-map canvas, overriding the name, alignment colouring, level
 * and demolish hooks of CityBaseCanvas. When the level is updated, it also swaps the texture on
 * renderer material slot 1 between the strategic and neutronium looks, based on the outpost
 * structure's subtype.
 */
using MeltaTro.Data;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;

public class OutpostCanvas : CityBaseCanvas {
    
    public Material materialStrategicOutpost;
    public Material materialNeutroniumOutpost;

    public MeshRenderer meshRenderer;
    public Image demolishIcon;

    protected override void UpdateName(MeltaTro.Data.Player player) {
        
        // A null player gives an empty owner name.
        string displayName = player != null ? player.GetDisplayName() : string.Empty;

        if (city.Owner != null && city.Owner.IsCurrentPlayer())
        {
            // For the current player's own outposts, the first character of the city display name
            // is appended, e.g. owner "Ana" with city "Sigma" shows "Ana (S)".
            ownerText.text = displayName + " (" + city.GetDisplayName().Substring(0, 1) + ")";
        }
        else
        {
            ownerText.text = displayName;
        }
	}

    protected override void UpdateVisualAlignment(PlayerAlignmentType alignmentType) {
        
        // Each case sets the owner and alliance text colours, the health bar colours and the
        // colours of three renderers; any other alignment value leaves all of them unchanged.
        switch (alignmentType) {

            case PlayerAlignmentType.Enemy:
                // Enemy outposts never show an owner icon.
                ownerIcon.enabled = false;
                ownerText.color = ColorUtils.ownerTextEnemyColor;
                allianceText.color = ColorUtils.allianceTextEnemyColor;
                healthBarBG.color = ColorUtils.healthBGEnemyColor;
                healthBarFill.color = ColorUtils.healthBarEnemyColor;
                cityRenderer.materials[0].SetColor(ColorUtils.GetShaderColorId(), ColorUtils.cityCenterEnemyColor);
                outlineRenderer.materials[0].SetColor(ColorUtils.GetShaderColorId(), ColorUtils.cityOutlineEnemyColor);
                circleRenderer.materials[0].SetColor(ColorUtils.GetShaderColorId(), ColorUtils.outpostRingEnemyColor);
                break;

            case PlayerAlignmentType.Friendly:

                // A friendly outpost shows the alliance icon only when another player owns it; the
                // current player's own outposts show no icon.
                if (!city.Owner.IsCurrentPlayer())
                {
                    ownerIcon.enabled = true;
                    ownerIcon.sprite = ResourceManager.GetMarchResources().worldIconAlliance;
                }
                else
                {
                    ownerIcon.enabled = false;
                }
                
                ownerText.color = ColorUtils.ownerTextFriendlyColor;
                allianceText.color = ColorUtils.allianceTextFriendlyColor;
                healthBarBG.color = ColorUtils.healthBGFriendlyColor;
                healthBarFill.color = ColorUtils.healthBarFriendlyColor;
                cityRenderer.materials[0].SetColor(ColorUtils.GetShaderColorId(), ColorUtils.cityCenterFriendlyColor);
                outlineRenderer.materials[0].SetColor(ColorUtils.GetShaderColorId(), ColorUtils.cityOutlineFriendlyColor);
                circleRenderer.materials[0].SetColor(ColorUtils.GetShaderColorId(), ColorUtils.outpostRingFriendlyColor);
                break;

            case PlayerAlignmentType.NonAggression:
                ownerIcon.enabled = true;
                ownerIcon.sprite = ResourceManager.GetMarchResources().worldIconNAP;
                ownerText.color = ColorUtils.ownerTextNAPColor;
                allianceText.color = ColorUtils.allianceTextNAPColor;
                healthBarBG.color = ColorUtils.healthBGNAPColor;
                healthBarFill.color = ColorUtils.healthBarNAPColor;
                cityRenderer.materials[0].SetColor(ColorUtils.GetShaderColorId(), ColorUtils.cityCenterNAPColor);
                outlineRenderer.materials[0].SetColor(ColorUtils.GetShaderColorId(), ColorUtils.cityOutlineNAPColor);
                circleRenderer.materials[0].SetColor(ColorUtils.GetShaderColorId(), ColorUtils.outpostRingNAPColor);
                break;
            
        }
	}

    protected override void UpdateLevel() {
        
        Structure outpostStructure = city.GetOutpostStructure();
        // With no outpost structure the level shows as 1.
        int outpostLevel = outpostStructure != null ? outpostStructure.Level : 1;
		levelText.text = outpostLevel.ToString();
        UpdateIcon(outpostStructure);
    }

    protected override void UpdateDemolishStatus()
    {
        bool isDemolishing = city.IsDemolishing();
        // The icon is written only when its state actually changes.
        if (demolishIcon.enabled != isDemolishing)
        {
            demolishIcon.enabled = isDemolishing;
        }
    }

    private void UpdateIcon(Structure outpostStructure)
    {
        // Only StrategicOutpost gets the strategic texture; a null structure or any other subtype
        // gets the neutronium texture. Only mainTexture is copied, so the slot keeps its own
        // material settings.
        if (outpostStructure != null && outpostStructure.Subtype.Equals(EnumUtils.GetStructureSubtype(StructureType.StrategicOutpost)))
        {
            meshRenderer.materials[1].mainTexture = materialStrategicOutpost.mainTexture;
        }
        else
        {
            meshRenderer.materials[1].mainTexture = materialNeutroniumOutpost.mainTexture;
        }
    }
}
