using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The last row of a chest's or bundle's contents when not all of them are listed: how many more
/// there are.
/// </summary>
public class ListElementMoreItems : MonoBehaviour
{
    [Translate("+{0} more items")]
    public const string moreItems = "list_element_more_items";

    public Text moreItemsText;

    public void Init(int count)
    {
        moreItemsText.text = string.Format(LanguageContext.GetScriptLanguageEntry(moreItems), count);
    }
}
