/*
 * Lists the random rewards of an invader location. Init formats the header from the script
 * language template with the bold, highlighted location level, destroys the rows from the previous
 * call, and spawns one prefab row per reward that has an item.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Activity.Panel;

public class InvaderLootPanel : WindowPanel
{
    /// <summary>
    /// The translate attribute supplies the template text for the key, and {0} receives the level
    /// markup built in Init.
    /// </summary>
    [BelsaNex.ClientUnity.Localization.Translate.TranslateAttribute("Invader Level {0}")]
    public const string invaderLevelString = "invader_level";
    public Image invaderImage;
    public Text levelLabel;

    // ScrollView
    public GameObject scrollView;
    public GameObject itemPrefab;
    /// <summary>
    /// Rows spawned by Init are tracked so that the next Init can clear them before adding new
    /// ones.
    /// </summary>
    private List<GameObject> spawnedGameObjects = new List<GameObject>();

    public void Init(Location location)
    {
        string levelText = LanguageContext.GetScriptLanguageEntry(invaderLevelString);
        string levelValue = "<b>" + TextUtils.AddColorTags(location.Level.ToString(), TextUtils.highlightedHex) + "</b>";
        levelLabel.text = string.Format(levelText, levelValue);
        UnityUtils.ClearGameObjectList(spawnedGameObjects);

        // Only the first item of each reward is shown. Rewards with no items are skipped, so there
        // can be fewer rows than rewards.
        foreach (RandomReward reward in location.randomRewards)
        {
            // Spawn the items in a list
            Item item = null;
            var items = reward.Reward.GetItems();
            if (items != null && items.Count > 0)
            {
                item = items[0];
            }
            if(item != null)
            {
                GameObject spawnedObject = UnityUtils.Instantiate2D(itemPrefab, scrollView);
                BundleContentsComponent bundleContents = spawnedObject.GetComponent<BundleContentsComponent>();
                bundleContents.itemName.text = LanguageContext.GetServerLanguageEntry(item.Name);
                // The quantity shown is that first item's own Quantity.
                bundleContents.quantityLabel.text = item.Quantity.ToString();
                bundleContents.icon.sprite = SpriteUtils.GetSprite(EnumUtils.GetItemTypeFromSubtype(item.Subtype));

                spawnedGameObjects.Add(spawnedObject);
            }
        }
    }

    // Close window button listener
    public void OnCloseClick()
    {
        ActivityManager.Back(false);
    }

    public override bool BlockInput()
    {
        return true;
    }
}
