using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of a chest's or bundle's contents: the item's icon, name and quantity.
/// </summary>
public class ListElementChestContents : MonoBehaviour
{
    public Image itemImage;
    public Text itemName;
    public Text itemQuantity;

    public void Init(Item item)
    {
        itemImage.sprite = SpriteUtils.GetSprite(EnumUtils.GetItemTypeFromSubtype(item.Subtype));
        itemName.text = LanguageContext.GetServerLanguageEntry(item.Name);
        itemQuantity.text = "x" + item.Quantity;
    }
}
