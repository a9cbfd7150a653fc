/*
 * UI card for one structure type. Init sets the name, description and icon, then calls Refresh.
 * Refresh fills in the built-over-allowed count and works out which requirement icons to show and
 * the text that explains why the structure can't be built. DisableOverlay switches the card
 * between its active and inactive looks and records the disabled flag. OnInformationClick uses
 * that flag to decide whether the overlay returns when the description is hidden. Refresh updates
 * texts and icons but never changes the flag.
 */
using System;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using MeltaTro.Localization;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.UI;

public class StructurePanel : MonoBehaviour
{
    public Text structureName;
    public Image structureImage;
    public Text structureDescription;
    public Image namePlateImage;

    public GameObject requiresCurrencyObject;
    public GameObject requiresResearchObject;
    public GameObject requiresItemObject;
    public GameObject requiresStructureObject;
    public Text disabledText;
    public Image disabledOverlay;
    public Image disabledNotificationIcon;
    public Text currentStatusText;

    public Button selectButton;

    public Sprite nameplateInactive;
    public Sprite nameplateActive;

    private RectTransform namePlateTransform;
    private RectTransform nameTextTransform;

    private bool disabled;
    
    /// <summary>
    /// Keys looked up through LanguageContext.GetScriptLanguageEntry for the requirement texts.
    /// </summary>
    [Translate("Requires level ")]
    public const string requiresLevelLabel = "structure_panel_requires_level";
    
    [Translate("Requires ")]
    public const string requiresLabel = "structure_panel_requires";
    
    [Translate("Maximum already built!")]
    public const string maximumAlreadyBuiltLabel = "structure_panel_maximum_already_built";

    [Translate("Requirements not met!")]
    public const string requirementsNotMetLabel = "structure_panel_requirements_not_met";
    
    private readonly Color disabledColor = new Color(0.596f, 0.658f, 0.756f);

    public StructureType StructureType { get; set; }

    /// <summary>
    /// Toggles between the description and the icon. Showing the description always hides the
    /// disabled text and overlay. Returning to the icon restores them only if the card is disabled.
    /// </summary>
    public void OnInformationClick()
    {
        if(structureDescription.enabled)
        {
            disabledText.enabled = disabled;
            disabledOverlay.enabled = disabled;
            structureDescription.enabled = false;
            structureImage.enabled = true;
        }
        else
        {
            disabledText.enabled = false;
            disabledOverlay.enabled = false;
            structureDescription.enabled = true;
            structureImage.enabled = false;
        }
    }

    public void DisableOverlay(bool activateDisableOverlay)
    {
        disabled = activateDisableOverlay;
        disabledOverlay.enabled = activateDisableOverlay;
        disabledText.enabled = activateDisableOverlay;
        namePlateImage.sprite = activateDisableOverlay ? nameplateInactive : nameplateActive;
        structureName.color = activateDisableOverlay ? disabledColor : Color.white;
        // The status text follows the name colour, so it greys out along with it.
        currentStatusText.color = structureName.color;

        // The RectTransforms are fetched on first use and cached for later calls.
        if(nameTextTransform == null)
        {
            nameTextTransform = structureName.GetComponent<RectTransform>();
        }

        if(namePlateTransform == null)
        {
            namePlateTransform = namePlateImage.GetComponent<RectTransform>();
        }

        if(namePlateTransform != null)
        {
            // Inactive cards shrink the nameplate height from 110 to 100 and lower the name text's
            // bottom offset from 25 to 15.
            namePlateTransform.sizeDelta = new Vector2(namePlateTransform.sizeDelta.x, activateDisableOverlay ? 100 : 110);
        }

        if(nameTextTransform != null)
        {
            nameTextTransform.offsetMin = new Vector2(nameTextTransform.offsetMin.x, activateDisableOverlay ? 15f : 25f);
        }
    }
    
    public void Refresh(City city)
    {
        UpdateAllowances(city);
        UpdateRequirements(city);
    }

    public void Init(City city, StructureType structureType)
    {
        this.StructureType = structureType;
        structureName.text = LanguageContextHelper.GetStructureNameFromMold(structureType);
        structureDescription.text = GameScene.GetStructureLongDescription(structureType);
        structureDescription.enabled = false;

        Sprite sprite = ResourceManager.GetStructureIconSpriteResource(structureType); 
        structureImage.sprite = sprite;
        structureImage.enabled = sprite != null;
        Refresh(city);
    }
    
    public void UpdateAllowances(City city)
    {
        // Shows the built count over the allowance, with the count capped at the allowance. For
        // example, 4 built with an allowance of 3 shows "3/3". No allowance entry shows "0/0".
        var allowances = city.GetStructureAllowances();
        var allowanceForThisBuilding = allowances.GetByStructure(EnumUtils.GetStructureSubtype(StructureType));
        if (allowanceForThisBuilding == null)
        {
            currentStatusText.text = "0/0";
        }
        else 
        {
	        currentStatusText.text = Math.Min(city.GetStructureCount(EnumUtils.GetStructureSubtype(StructureType)), allowanceForThisBuilding.Quantity) + "/" + allowanceForThisBuilding.Quantity;
        }
    }

    public void UpdateRequirements(City city)
    {
        // Starts from a clean state: every requirement icon is hidden and the generic
        // requirements-not-met text is set. That text stays unless a later step replaces it.
        HideAllRequirementImages();

        // Requirements are read from level 1 of this type. With no level data or no requirement
        // list, only the reset state remains.
        StructureLevel level = UpgradeUtils.GetStructureLevel(StructureType, 1);
        if (level == null || level.Requirements == null)
        {
            return;
        }

        Player player = Player.GetCurrentPlayer();

        // Only unmet costs show an icon. The currency and item subtypes have icons; any other
        // subtype is ignored.
        for (int i = 0; i < level.Costs.Count; i++)
        {
            Cost cost = level.Costs[i];
            if (cost == null || cost.CheckCostMet(player))
            {
                continue;
            }

            switch (cost.Subtype)
            {
                case "currency":
                    requiresCurrencyObject.SetActive(true);
                    break;
                case "item":
                    requiresItemObject.SetActive(true);
                    break;
            }
        }

        int count = city.GetStructureCount(EnumUtils.GetStructureSubtype(StructureType));
        int allowance = StructureUtils.GetAllowance(EnumUtils.GetStructureSubtype(StructureType));
        // Once the allowance is used up, the text names the next level at which more are allowed,
        // or says the maximum is built when that level is -1. Structure requirements are then
        // skipped. Any other value keeps the generic text. For example, count 2, allowance 2 and
        // next level 5 give "Requires level 5 <headquarters name>!".
        if (count >= allowance)
        {
            int nextAllowanceLevel = StructureUtils.GetNextAllowanceLevel(StructureType);

	        if (nextAllowanceLevel > 0)
	        {
		        disabledText.text = LanguageContext.GetScriptLanguageEntry(requiresLevelLabel) + StructureUtils.GetNextAllowanceLevel(StructureType) + " " + LanguageContextHelper.GetStructureNameFromMold(StructureType.Headquarters) + "!";
                
	        }
	        else if (nextAllowanceLevel == -1)
	        {
		        disabledText.text = LanguageContext.GetScriptLanguageEntry(maximumAlreadyBuiltLabel);
	        }
            return;
        }

        // Only structure requirements are checked. The structure icon, once shown, stays shown.
        // The first requirement whose target is missing or below the required level sets the text
        // and ends the method, so later requirements are not read.
        for (int i = 0; i < level.Requirements.Count; i++)
        {
            Requirement req = level.Requirements[i];
            if (req == null)
            {
                continue;
            }

            if (req.Subtype.Equals("structure"))
            {
                if (!requiresStructureObject.activeSelf)
                {
                    requiresStructureObject.SetActive(!req.CheckRequirementMet(player, city));
                }

                StructureType type = EnumUtils.GetStructureType(req.TargetSubtype);
                // The check is made against the highest-level structure of the target type in the
                // city. For example, a required level of 4 with a highest level of 3 gives
                // "Requires level 4 <name>".
                Structure structure = city.GetHighestLevelStructureByBuildingType(type);  
                
                if (structure == null)
                {
                    disabledText.text = LanguageContext.GetScriptLanguageEntry(requiresLabel) + LanguageContextHelper.GetStructureNameFromMold(type);
                    return;
                }

                if (structure.Level < req.Level)
                {
                    disabledText.text = LanguageContext.GetScriptLanguageEntry(requiresLevelLabel) + req.Level + " " + LanguageContextHelper.GetStructureNameFromMold(type);
                    return;
                }
            }
        }
    }

    public bool IsDisabled()
    {
        return disabled;
    }

    private void HideAllRequirementImages()
    {
        requiresCurrencyObject.SetActive(false);
        requiresItemObject.SetActive(false);
        requiresResearchObject.SetActive(false);
        requiresStructureObject.SetActive(false);
        // Generic fallback text for the disabled state.
        disabledText.text = LanguageContext.GetScriptLanguageEntry(requirementsNotMetLabel);
    }
}
