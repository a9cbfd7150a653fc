using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Localization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Requirement row for research or item prerequisites. It colours the row by whether the
/// requirement is met and opens the lab or the shop.
/// </summary>
public class ComplexResearchRequirementPanel : ComplexRequirementBasePanel, IRequirementPanel
{
    /// <summary>
    /// The background image.
    /// </summary>
    public Image backgroundImage;

    /// <summary>
    /// The component to enable/show if the requirement has not been met.
    /// </summary>
    public GameObject disabledColourComponent;
    
    /// <summary>
    /// The requirement's image.
    /// </summary>
    public Image icon;

    /// <summary>
    /// The description of the requirement.
    /// </summary>
    public Text descriptionText;
    
    /// <summary>
    /// An indicator to let the user know that they can GoTo the requirement.
    /// </summary>
    public GameObject goToIndicator;

    /// <summary>
    /// Background colour when the requirement is met.
    /// </summary>
    private static readonly Color circleColorEnabled = new Color(0.137f, 0.18f, 0.266f); //#233044

    /// <summary>
    /// Background colour when the requirement is not met.
    /// </summary>
    private static readonly Color circleColorDisabled = new Color(0.298f, 0.207f, 0.247f); //#4c353f

    private Requirement requirement;
    //
    //
    //*********************************************************************
    //*  * Protected functions to implement functions from base class
    //*********************************************************************
    /// <summary>
    /// Task that handles the GoTo functionality.
    /// </summary>
    protected override void GoToRequirement()
    {
        if (this.requirement != null)
        {
            // Subtypes other than research or item do nothing on GoTo.
            if (this.requirement.Subtype.Equals("research"))
            {
                GoToRequiredResearch(requirement.TargetSubtype);
            }
            else if (this.requirement.Subtype.Equals("item"))
            {
                GoToShop();
            }
        }
    }
    
    //
    //
    //*********************************************************************
    //*  * Public APIs offered by this class (not part of IRequirementPanel)
    //*********************************************************************
    /// <summary>
    /// A simple function that trigger the enable/disabled change in the panel.
    /// </summary>
    /// <param name="enabled">Whether the requirement for this panel is met.</param>
    public void SetEnabled(bool enabled)
    {
        // Met rows use white text and the enabled circle colour; unmet rows use the problem
        // colour, the disabled circle colour and show the GoTo indicator.
        descriptionText.color = enabled ? Color.white : TextUtils.problemColor;
        backgroundImage.color = enabled ? circleColorEnabled : circleColorDisabled;

        if (this.goToIndicator != null)
        {
            goToIndicator.SetActive(!enabled);
        }
        else
        {
            LogUtils.LogError("GoTo indicator has not been assigned!");
        }
        // Turn the background on
        backgroundImage.enabled = enabled;
    }

    //
    //
    //*********************************************************************
    //*  * Public APIs offered by this class
    //*********************************************************************
    /// <summary>
    /// Sets up this panel to represent a requirement.
    /// </summary>
    /// <param name="requirement">The requirement to represent.</param>
    /// <param name="city">The city in which to check requirements.</param>
    public void SetRequirement(Requirement requirement, City city)
    {
        this.requirement = requirement;
        
        bool requirementMet =  requirement.CheckRequirementMet( city);
        // SetEnabled runs first, so the research branch below overrides its background sprite,
        // colour and visibility.
        SetEnabled(requirementMet);
        
        if (requirement.Subtype.Equals("structure"))
        {
            Debug.LogWarning("Structure should use ComplexStructureRequirementPanel instead.");
        }
        else if (requirement.Subtype.Equals("item") )
        {
            icon.sprite = SpriteUtils.GetSprite(EnumUtils.GetItemTypeFromSubtype(requirement.TargetSubtype));
            // A quantity of 0 or less is left out of the text.
            string qty = (requirement.Quantity > 0)
                ? requirement.Quantity + " "
                : string.Empty;
            // no level attribute for item
            
            descriptionText.text = qty + LanguageContextHelper.GetNameFromMold("item", requirement.TargetSubtype);
        }
        else if (requirement.Subtype.Equals("research"))
        {
            // research uses a specific sprite related to type for icon
            icon.sprite = SpriteUtils.GetSprite(EnumUtils.GetResearchType(requirement.TargetSubtype));
            RectTransform rt = icon.gameObject.GetComponent<RectTransform>();
            // The research icon is scaled up by half, and the scale is not reset if the panel is
            // reused for an item.
            rt.localScale = new Vector3(1.5f, 1.5f, 1f);
            
            backgroundImage.sprite = ResourceManager.GetResearchUIResource("research_bg_learned");
            backgroundImage.color = Color.white;
            backgroundImage.enabled = true;

            // Display text is research name and level
            string researchName = LanguageContextHelper.GetNameFromMold("research", this.requirement.TargetSubtype);
            // A level of 0 or less shows the name alone.
            if (requirement.Level > 0)
            {
                researchName = researchName + " " + LanguageContext.GetScriptLanguageEntry("level_generic_text") + " " + requirement.Level;
            }

            descriptionText.text = researchName;

            // GoTo only enabled if we have not met the requirement
            if (this.goToRequirementButton != null)
            {
                this.goToRequirementButton.enabled = !requirementMet;   
            }
        }
    }

    
    //
    //
    //*********************************************************************
    //*  * Private helper functions for this class
    //*********************************************************************
    /// <summary>
    /// Executes a call to zoom to the research facility.
    /// </summary>
    void ZoomToResearchLab()
    {
        //
        // Make sure this is visible - get access to active info panel 
        //
        UIController uiController = UIController.GetUIController();
        // Does nothing without a UI controller or while the HUD is in construction state.
        if (uiController == null || (uiController.mainHudPanel.hudStateManager.State == HudState.ConstructionState))
        {
            return;
        }

        //
        // Make sure the building is built
        //
        CitySelectionController controller = CitySelectionController.GetSelectionController();
        Player player = Player.GetCurrentPlayer();
        City homeCity = player.GetHome();
        Structure researchLab = homeCity.GetStructureByBuildingType(StructureType.ResearchLab);

        //
        // making sure that this station is built
        //
        if (researchLab == null)
        {
            return;
        }
        
        // Get the slot instance for the backing data for the research lab structure
        SlotController slotController = SlotController.GetSlotController();
        // Selecting the slot shows the selection circle before the camera moves to it.
        SlotInstance foundSlot = slotController.Get(researchLab);

        // Set object as selected (so that the UI shows the underlining circle.
        controller.selection.SetSelectedObject(foundSlot.gameObject);

        // Zoom to the object location
        CameraController camController = (CameraController)controller.GetCameraController();

        camController.SetCameraPosition(foundSlot.transform.position);
    }
    
    /// <summary>
    /// Zooms the camera to position the camera on the required research lab, and initiates the learn
    /// or upgrade flow.
    /// </summary>
    /// <param name="subtype">The research subtype to check.</param>
    private void GoToRequiredResearch(string subtype)
    {
        // The camera moves first, then a confirm or speed-up panel opens for the research.
        ZoomToResearchLab();
        
        // Prepare the research confirm panel
        UIController uiController = UIController.GetUIController();

        BaseConfirmPanel confirmPanel = uiController.baseConfirmPanel;
        ResearchConfirmController controller = uiController.researchConfirmController;
        confirmPanel.Controller = controller;

        Player player = Player.GetCurrentPlayer();
        
        // If the player already has this research and it is upgrading, the speed-up panel opens;
        // an unknown research starts learning at level 1; otherwise an upgrade starts.
        Research playerResearch = player.GetResearch().Get(subtype);

        // see if player has it
        if (playerResearch != null && playerResearch.IsUpgrading())
        {
            // someone has a problem - already upgrading
            ShowSpeedUpPanel(playerResearch);
        }
        else if (playerResearch == null)
        {
            controller.InitLearnResearch(Player.GetCurrentHome(), subtype, 1, PlayerDisplayStatsType.empty);
            ActivityManager.NewActivity(confirmPanel, false);
        }
        else
        {
            controller.InitUpgradeResearch(Player.GetCurrentHome(), playerResearch, PlayerDisplayStatsType.empty);
            ActivityManager.NewActivity(confirmPanel, false);
        }
    }

    /// <summary>
    /// Task that shows the speed up panel for a research.
    /// </summary>
    /// <param name="research">The research to speed up.</param>
    void ShowSpeedUpPanel(Research research)
    {
        UIController uiController = UIController.GetUIController();

        uiController.speedUpPanel.Init(research);
        ActivityManager.Show(uiController.speedUpPanel, true);
    }

    
    //
    //
    //*********************************************************************
    //*  * Private helpers
    //*********************************************************************
    private void GoToShop()
    {
        UIController uiController = UIController.GetUIController();

        uiController.mainHudPanel.itemsPanel.OnCategoryButtonClickExternal(new[] { ShopCategoryType.CoreUpgrades });
    }
}
