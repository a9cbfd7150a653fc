/*
 * Shows one reward item as an icon and, when its button is clicked, opens the shared item details
 * window for that item. Init must run before any click, because the click handler looks up the
 * item mold by the subtype that Init stores.
 */
using BelsaNex.ClientFramework;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.UI;
using UnityEngine;
using UnityEngine.UI;

public class RegionMergeRewardDetails : MonoBehaviour
{
    public Image icon;

    public Button detailsButton;

    private string itemSubtype;

    private void Start()
    {
        detailsButton.onClick.AddListener(OnDetailsClick);
    }

    public void Init(string itemSubtype)
    {
        this.itemSubtype = itemSubtype;
        ItemType itemType = EnumUtils.GetItemTypeFromSubtype(itemSubtype);
        icon.sprite = SpriteUtils.GetSprite(itemType);
    }

    private void OnDetailsClick()
    {
        UIController uiController = UIController.GetUIController();
        ItemMold itemMold = MoldManager.Get().GetMold<ItemMold>(itemSubtype);
        // The mold found for the stored subtype is cast straight to Item, and that Item fills the
        // details panel before the panel is shown as a window.
        Item item = (Item)itemMold;

        ItemDetailsPanel itemDetailsPanel = uiController.itemDetailsPanel;
        itemDetailsPanel.HandleContents(item);

        ActivityManager.Show(itemDetailsPanel, PanelType.WindowPanel, true);
    }
}
