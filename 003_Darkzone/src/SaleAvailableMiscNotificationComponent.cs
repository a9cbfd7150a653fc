/*
 * Builds a button card announcing a shop offer and wires its button to open the shop panel. When
 * the notification names a purchase subtype and the specific template is found, the offer's name
 * is looked up in the shop and inserted in white. Otherwise the generic text is used.
 */
using UnityEngine;
using UnityEngine.UI;

using MeltaTro.Data;

using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

public class SaleAvailableMiscNotificationComponent : NotificationComponent<SaleAvailableMiscNotification>
{
	[Translate ("Special Offer Available!", false)]
	public const string title = "notification_sale_available_misc_title";
	[Translate ("A special offer is available in the shop. Click 'View' for more info.", false)]
    public const string info = "notification_sale_available_misc_info";
    [Translate ("{0} is available in the shop. Click 'View' for more info.", false)]
    public const string specificInfo = "notification_specific_sale_available_misc_info";
	[Translate ("View", false)]
	public const string buttonText = "notification_sale_available_misc_button_text";

	public override GameObject GetNotificationUI(SaleAvailableMiscNotification notificationData, Transform transform)
	{
        GameObject notificationInstance = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicButtonNotificationPrefab, transform);
        ComponentPanelBasicButtonNotification notification = notificationInstance.GetComponent<ComponentPanelBasicButtonNotification>();

		Sprite sourceIcon = ResourceManager.GetActionSpriteResource("icon_sale");

        // make the icon purple
        notification.icon.color = new Color(0.725f, 0.478f, 1.0f);

        // The tint set above stays, because the data call below replaces the icon's sprite but not
        // its colour.
        string specificString = LanguageContext.GetScriptLanguageEntry(specificInfo);

        // A null subtype or a missing specific template falls back to the generic info text with
        // no offer name.
        if (notificationData.purchaseSubtype == null || specificString == null)
        {
            SetBasicButtonNotificationData(notificationData, notification, LanguageContext.GetScriptLanguageEntry(title), LanguageContext.GetScriptLanguageEntry(info), sourceIcon, LanguageContext.GetScriptLanguageEntry(buttonText));
		}
        else
        {
            string purchaseName;
            // A found purchase gives its server-translated name and a null result shows the raw
            // subtype. Any exception from the shop lookup shows the "unknown_text" entry, and each
            // result is wrapped in white colour tags.
            try
            {
                Purchase purchase = GameManager.Instance.InstanceManager.Shop.GetPurchase(notificationData.purchaseSubtype);
                if (purchase != null)
                {
                    purchaseName = "<color=white>" + LanguageContext.GetServerLanguageEntry(purchase.Name) + "</color>";
                }
                else
                {
                    purchaseName = "<color=white>" + notificationData.purchaseSubtype + "</color>";
                }
            }
            catch (System.Exception)
            {
                purchaseName = "<color=white>" + LanguageContext.GetScriptLanguageEntry("unknown_text") + "</color>";
            }

            // With the default template and a purchase named Starter Pack, this yields
            // "<color=white>Starter Pack</color> is available in the shop...".
            specificString = string.Format(specificString, purchaseName);

            SetBasicButtonNotificationData(notificationData, notification, LanguageContext.GetScriptLanguageEntry(title), specificString, sourceIcon, LanguageContext.GetScriptLanguageEntry(buttonText));
        }

        // OnButtonPress takes no data, so the button opens the same shop panel whatever the offer.
        notification.button.onClick.AddListener(OnButtonPress);

        return notificationInstance;
    }

    public void OnButtonPress()
    {
        ActivityManager.NewActivity(UIController.GetUIController().mainHudPanel.shopPanel);
    }
}
