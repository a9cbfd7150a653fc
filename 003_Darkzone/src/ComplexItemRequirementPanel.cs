using MeltaTro.Data;
using MeltaTro.Localization;
using UnityEngine;
using UnityEngine.UI;

public class ComplexItemRequirementPanel : ComplexRequirementBasePanel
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

    private Cost cost;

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
        // GoTo does nothing until SetCost has supplied a cost.
        if (this.cost != null)
        {
            GoToShop();
        }
    }

    //
    //*********************************************************************
    //*  * Public APIs offered by this class
    //*********************************************************************
    /// <summary>
    /// Sets up this panel to represent a cost.
    /// </summary>
    /// <param name="cost">The cost to represent.</param>
    public void SetCost(Cost cost)
    {
        this.cost = cost;
        
        // The quantity suffix appears only above 1. For example, 3 shows as "name x3".
        if (cost.Quantity > 1)
        {
            descriptionText.text = cost.GetTranslatedName() + " x" + cost.Quantity;
        }
        else
        {
            descriptionText.text = cost.GetTranslatedName();    
        }

        icon.sprite = SpriteUtils.GetSprite(EnumUtils.GetItemTypeFromSubtype(cost.TargetSubtype));

        Player player = Player.GetCurrentPlayer();

        // A null player skips the check, so the cost is shown as met.
        if (player != null && !player.Inventory.HasItem(cost.TargetSubtype, (int)cost.Quantity))
        {
            descriptionText.color = TextUtils.problemColor;
            disabledColourComponent.SetActive(true);
            goToIndicator.SetActive(true);

            // The GoTo button is only enabled while the player lacks the item.
            if (this.goToRequirementButton != null)
            {
                this.goToRequirementButton.enabled = true;
            }
        }
        else
        {
            goToIndicator.SetActive(false);
            
            if (this.goToRequirementButton != null)
            {
                this.goToRequirementButton.enabled = false;
            }
        }
    }

    
    //
    //
    //*********************************************************************
    //*  * Private helper functions for this class
    //*********************************************************************
    private void GoToShop()
    {
        UIController uiController = UIController.GetUIController();

        uiController.mainHudPanel.itemsPanel.OnCategoryButtonClickExternal(new[] { ShopCategoryType.CoreUpgrades });
    }
}
