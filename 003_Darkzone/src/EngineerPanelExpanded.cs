/*
 * Finds the first upgrading structure in the current home city and shows its icon, its translated
 * name with the remaining time, and a progress slider. RebuildExpandedPanel picks and caches the
 * structure, and Update then refreshes the slider and text every frame while it is still
 * upgrading. ShowSpeedupPanel opens the speed-up panel for that same cached structure.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Utils;
using MeltaTro.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EngineerPanelExpanded : MonoBehaviour
{
    [Tooltip("Image showing the building that is currently upgrading.")]
    public Image buildingImage;
    [Tooltip("Text alerting the player as to the building that is upgrading.")]
    public Text buildingName;
    [Tooltip("Slider showing the progress of the player's current upgrade.")]
    public Slider buildingProgressSlider;
    [Tooltip("Button used to speed up the current upgrade.")]
    public Button speedUpButton;
    [Tooltip("Button used to close this panel.")]
    public Button closeButton;

    // The structure currently being built.
    private Structure cachedStructure = null;
    // The name of the currently upgrading structure.
    private string cachedName = null;

    public void Update()
    {
        UpdateProgress();
    }

    private void UpdateProgress()
    {
        // After the cached structure finishes, this returns early every frame, so the last slider
        // value and text stay on screen until RebuildExpandedPanel finds another upgrading
        // structure.
        if (this.cachedStructure == null || !this.cachedStructure.IsUpgrading())
        {
            return;
        }

        long timeRemaining = this.cachedStructure.GetUpgradeTimeRemaining();
        long duration = this.cachedStructure.GetUpgradeDuration();

        float progress = (float) UnityUtils.UpdateProgressSlider(duration, timeRemaining);
        buildingProgressSlider.value = progress;

        buildingName.text = this.cachedName + ": " + TimeUtils.GetTimeDurationText(timeRemaining);
    }

    public void RebuildExpandedPanel()
    {
        City city = Player.GetCurrentHome();

        // A structure that is still upgrading is kept without searching again. Otherwise the first
        // upgrading structure in list order is taken, and if none is found the old cache is left
        // in place.
        if (this.cachedStructure == null || !this.cachedStructure.IsUpgrading())
        {
            List<Structure> structures = city.GetStructures();

            for (int i = 0; i < structures.Count; ++i)
            {
                Structure structure = structures[i];
                if (structure.IsUpgrading())
                {
                    this.cachedStructure = structure;
                    this.cachedName = LanguageContext.GetServerLanguageEntry(cachedStructure.Name);
                    Sprite image = ResourceManager.GetStructureIconSpriteResource(structure.StructureType);
                    this.buildingImage.sprite = image;
                    // The image is hidden when no icon sprite exists, so no empty image is drawn.
                    this.buildingImage.enabled = image != null;
                    break;
                }
            }
        }

        UpdateProgress();
    }

    public void ShowSpeedupPanel()
    {
        if (this.cachedStructure == null || !this.cachedStructure.IsUpgrading())
        {
            return;
        }

        UIController uiController = UIController.GetUIController();
        uiController.speedUpPanel.Init(this.cachedStructure);
        ActivityManager.Show(uiController.speedUpPanel, true);
    }
}
