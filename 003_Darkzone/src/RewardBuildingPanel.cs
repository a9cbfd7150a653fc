using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;

/// <summary>
/// A panel to display info about building rewards.
/// </summary>
public class RewardBuildingPanel : MonoBehaviour {

    // Shows the number of this building that is awarded.
    public Text quantityText;

    // Icon of the building.
    public Image structureImage;

    // The button that takes you to Item Details.
    public Button detailsButton;

    /// <summary>
    /// Generates a panel to show a structure allowance.
    /// </summary>
    /// <param name="allowance">Structure allowance data.</param>
    public void SetAllowance(BelsaNex.ClientUnity.Data.StructureAllowanceMold allowance) {

        // Set the image.
        string subtype = allowance.target_subtype;
        // The type is captured here so that the click listener opens details for this allowance.
        StructureType type = EnumUtils.GetStructureType(subtype);
        Sprite sprite = ResourceManager.GetStructureIconSpriteResource(type);
        structureImage.sprite = sprite;
        structureImage.enabled = sprite != null;

        // Set the text.
        quantityText.text = "x" + allowance.quantity;

        // Add the details click.
        detailsButton.onClick.AddListener(() => OnDetailsClick(type));
    }

    /// <summary>
    /// Opens item details for the structure type over the current screen.
    /// </summary>
    private void OnDetailsClick(StructureType structureType) {
        UIController uiController = UIController.GetUIController();
        uiController.itemDetailsPanel.HandleStructure(structureType);
        ActivityManager.Show(uiController.itemDetailsPanel, PanelType.FullscreenAdditive, true);
    }
}
