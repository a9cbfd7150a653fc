/*
 * Holds one inventory category tab's parts: its two visual states, the click target, the new-item
 * marker and the category it selects.
 */
using BelsaNex.ClientUnity;

using UnityEngine;
using UnityEngine.UI;


public class InventoryCategoryPanelButton:MonoBehaviour {
    public GameObject activePanel;
    public GameObject inactivePanel;
    public Button button;
    public Image newItemIndicator;

    public MainShopCategoryType itemType;

    public void SetNew(bool isNew) {
        newItemIndicator.gameObject.SetActive(isNew);
    }
}
