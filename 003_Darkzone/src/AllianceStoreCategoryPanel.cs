/*
 * Shows the alliance store's category buttons, each of which opens the shared AllianceStorePanel
 * set up for one MainShopCategoryType. The listeners are registered once in Start. A click first
 * initialises the store for its category and then shows it, and the close button closes the
 * current activity.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.UI;

using UnityEngine;
using UnityEngine.UI;

public class AllianceStoreCategoryPanel : WindowPanel
{
    public AllianceStorePanel allianceStorePanel;
    public Button speedUpsButton;
    public Button resourceButton;
    public Button buffsButton;
    public Button specialButton;
    public Button warButton;
    public Button bundleButton;
    public Button heroButton;
    public Button componentButton;

    /// <summary>
    /// Each lambda captures its own fixed category, so every button always opens the same category.
    /// </summary>
    void Start()
    {
        speedUpsButton.onClick.AddListener(() => OnCategoryButtonClick(MainShopCategoryType.Speedup));
        resourceButton.onClick.AddListener(() => OnCategoryButtonClick(MainShopCategoryType.Resource));
        buffsButton.onClick.AddListener(() => OnCategoryButtonClick(MainShopCategoryType.Buff));
        specialButton.onClick.AddListener(() => OnCategoryButtonClick(MainShopCategoryType.Special));
        warButton.onClick.AddListener(() => OnCategoryButtonClick(MainShopCategoryType.War));
        bundleButton.onClick.AddListener(() => OnCategoryButtonClick(MainShopCategoryType.Bundle));
        heroButton.onClick.AddListener(() => OnCategoryButtonClick(MainShopCategoryType.Hero));
        componentButton.onClick.AddListener(() => OnCategoryButtonClick(MainShopCategoryType.Components));
    }

    public void OnCategoryButtonClick(MainShopCategoryType category)
    {
        // Init runs before Show, so the store is set to the chosen category before it is shown.
        allianceStorePanel.Init(category);
        ActivityManager.Show(allianceStorePanel, false);
    }

    public void OnItemsButtonCloseClick()
    {
        ActivityManager.Close(true);
    }

    public override bool BlockInput()
    {
        return true;
    }
}
