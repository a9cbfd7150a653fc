using BelsaNex.ClientUnity.Activity;
using MeltaTro.UI;
using UnityEngine.UI;

/// <summary>
/// The item store: one button a shop category, each opening the items category panel on the items
/// of that category. Gear and crafting components are kept in the inventory's own tabs.
/// </summary>
public class ItemsPanel : WindowPanel
{
    public ItemsCategoryPanel itemsCategoryPanel;

    public Button speedUpButton;
    public Button resourcesButton;
    public Button buffsButton;
    public Button heroButton;
    public Button specialButton;
    public Button warButton;
    public Button componentsButton;
    public Button bundlesButton;
    public Button closeButton;

    private void Awake()
    {
        speedUpButton.onClick.AddListener(() => OnCategoryButtonClick(MainShopCategoryType.Speedup));
        resourcesButton.onClick.AddListener(() => OnCategoryButtonClick(MainShopCategoryType.Resource));
        buffsButton.onClick.AddListener(() => OnCategoryButtonClick(MainShopCategoryType.Buff));
        heroButton.onClick.AddListener(() => OnCategoryButtonClick(MainShopCategoryType.Hero));
        specialButton.onClick.AddListener(() => OnCategoryButtonClick(MainShopCategoryType.Special));
        warButton.onClick.AddListener(() => OnCategoryButtonClick(MainShopCategoryType.War));
        componentsButton.onClick.AddListener(() => OnCategoryButtonClick(MainShopCategoryType.Components));
        bundlesButton.onClick.AddListener(() => OnCategoryButtonClick(MainShopCategoryType.Bundle));
        closeButton.onClick.AddListener(() => ActivityManager.Close());
    }

    public void OnCategoryButtonClick(MainShopCategoryType category)
    {
        itemsCategoryPanel.PopulatePanel(category);
        ActivityManager.Show(itemsCategoryPanel);
    }

    /// <summary>
    /// Opens the store from elsewhere in the game straight on the items of the given categories.
    /// </summary>
    public void OnCategoryButtonClickExternal(ShopCategoryType[] categories)
    {
        if (!isActiveAndEnabled)
        {
            ActivityManager.NewActivity(this);
        }
        itemsCategoryPanel.PopulatePanel(categories);
        ActivityManager.Show(itemsCategoryPanel);
    }

    public override bool BlockInput()
    {
        return true;
    }
}
