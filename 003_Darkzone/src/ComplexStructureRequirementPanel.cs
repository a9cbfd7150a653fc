using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using MeltaTro.Localization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A panel which displays a complex structure requirement. This panel can only take a structure requirement for a complex mold. Shows an icon which goes to the
/// structure in the city when clicked.
/// </summary>
public class ComplexStructureRequirementPanel : ComplexRequirementBasePanel, IRequirementPanel {

    // The icon for our structure.
    public Image structureImage;

    // Shows the name / level of the structure.
    public Text descriptionText;

    // Arrow pointing to what structure needs to be improved in Dropship Research panel.
    public GameObject goToIndicator;

    /// <summary>
    /// Cached so that the click handler and the state-change callback can jump to the structure
    /// after SetRequirement has returned.
    /// </summary>
    private City city;
    private StructureType structureType;

    [TranslateAttribute("{0}\nLevel {1}")]
    public static readonly string complexStructureRequirementDescription = "complex_structure_requirement_description";

	#region ComplexRequirementPanel implementation

    /// <summary>
    /// Sets data that the panel needs in order to display itself.
    /// </summary>
    /// <param name="requirement">Requirement.</param>
    /// <param name="city">City.</param>
    public void SetRequirement(Requirement requirement, City city) {
        this.city = city;

        // One met check controls three things: the text colour, the arrow and the button. Because
        // of that they always agree.
        bool metRequirement = requirement.CheckRequirementMet(city);
        descriptionText.color = metRequirement ? Color.white : TextUtils.problemColor;
        goToIndicator.SetActive(!metRequirement);

        // Only "structure" subtypes fill the icon and text. Any other subtype only logs a warning,
        // and the icon and text keep whatever they showed before.
        if(requirement.Subtype.Equals("structure")) {
            string structureMold = requirement.TargetSubtype;
            this.structureType = EnumUtils.GetStructureType(structureMold);

            Sprite structureSprite = ResourceManager.GetStructureIconSpriteResource(this.structureType);
            structureImage.sprite = structureSprite;
            // The image is hidden when there is no icon for the type, so an empty or stale sprite
            // is not shown.
            structureImage.enabled = structureSprite != null;

            descriptionText.text = string.Format(LanguageContext.GetScriptLanguageEntry(complexStructureRequirementDescription), 
                LanguageContextHelper.GetStructureNameFromMold(structureMold), requirement.Level);

			// The button may not be assigned in every prefab. Once the requirement is met,
			// clicking does nothing.
			if (goToRequirementButton != null)
            {
                goToRequirementButton.enabled = !metRequirement;
			}
        } else {
            Debug.LogWarning("This panel can only take structure requirements.");
        }
    }
    #endregion

	protected override void GoToRequirement() 
    {
        HudStateManager hudStateManager = UIController.GetUIController().mainHudPanel.hudStateManager;
        // The city view is only switched and waited for when the structure has not been built and
        // the HUD is showing something other than the city. In every other case the jump happens
        // straight away.
        if (hudStateManager != null && !city.HasStructure(this.structureType) && hudStateManager.State != HudState.City)
        {
			// Use World Map Transition, because the structure is not built and 
            // we need to make sure the structure panel pops up after the city has moved away.
            hudStateManager.ShowCity();
            // The handler is subscribed after ShowCity. If ShowCity raises the change at once,
            // this handler will not see that event.
            hudStateManager.OnStateChanged += OnWorldMapTransitionBase;
        }
        else
        {
			CityUtils.GoToHighestLevelStructure(city, this.structureType);
        }
    }

	/// <summary>
	/// Events to be called when the map facade has gone away and you want to properly show the building panel
	/// </summary>
	/// <param name="state">State.</param>
	void OnWorldMapTransitionBase(HudState state)
	{
		HudStateManager hudStateManager = HudStateManager.Get();

        // State changes that are not to the city are ignored, and the handler stays subscribed
        // until the city state arrives.
        if (hudStateManager == null || state != HudState.City)
        {
			// Not in city yet
			return;
        }
		// The handler unsubscribes before navigating, so later state changes cannot cause a second
		// jump.
		hudStateManager.OnStateChanged -= OnWorldMapTransitionBase;
		CityUtils.GoToHighestLevelStructure(city, this.structureType);
	}
}
