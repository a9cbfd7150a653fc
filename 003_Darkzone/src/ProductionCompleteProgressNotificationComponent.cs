/*
 * Builds the notification shown when a production queue finishes. The queue subtype is mapped to a
 * ProductionQueueType, which selects one of four sets of title, message and action icon: vehicles
 * read as production, defenses as construction, infantry as training and the hospital as healing.
 * The sprite for the last unit subtype is the thumbnail in every branch.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;

public class ProductionCompleteProgressNotificationComponent : NotificationComponent<ProductionCompleteProgressNotification>
{
	/// <summary>
	/// Titles and messages are paired by queue type. The healing message has no placeholder because
	/// it names no unit.
	/// </summary>
	[Translate("Training Completed", false)] public const string trainingCompleteTitle = "notification_training_complete_title";
	[Translate("Production Completed", false)] public const string productionCompleteTitle = "notification_production_complete_title";
	[Translate("Construction Completed", false)] public const string constructionCompleteTitle = "notification_construction_complete_title";
	[Translate("Healing Completed", false)] public const string healingCompleteTitle = "notification_healing_complete_title";

	[Translate("{0} training completed", false)] public const string trainingCompleteInfo = "notification_training_complete_info";
	[Translate("{0} production completed", false)] public const string productionCompleteInfo = "notification_production_complete_info";
	[Translate("{0} construction completed", false)] public const string constructionCompleteInfo = "notification_construction_complete_info";
	[Translate("Your units have been healed", false)] public const string healingCompleteInfo = "notification_healing_complete_info";

    public override GameObject GetNotificationUI(ProductionCompleteProgressNotification notificationData, Transform transform){
    
        var notificationUI = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicIconNotificationPrefab, transform );
        var basicIconNotification = notificationUI.GetComponent<ComponentPanelBasicIconNotification>();

        // This is loaded before the branch, so every case, healing included, gets the last unit's
        // sprite as its thumbnail.
        Sprite unitSprite = ResourceManager.GetTroopSpriteResource(EnumUtils.GetTroopSpriteName(notificationData.lastUnitSubtype));

        // For any queue type other than the four below, no data is set and the prefab is returned
        // with its default content.
        var productionQueueType = EnumUtils.GetProductionQueueType( notificationData.productionQueueSubtype );

        if( productionQueueType == ProductionQueueType.Vehicle ){
            var actionSprite = ResourceManager.GetActionSpriteResource("icon_production");
	        
	        // The unit's display name comes from its mold under the "unit" category and fills {0}.
	        // For example, a finished vehicle reads "<name> production completed" under the
	        // Production Completed title.
	        var productionCompleteText = MeltaTro.Localization.LanguageContextHelper.GetNameFromMold("unit", notificationData.lastUnitSubtype);
	        string info = string.Format(LanguageContext.GetScriptLanguageEntry(productionCompleteInfo), productionCompleteText);
            
            SetBasicIconNotificationData(notificationData, basicIconNotification, LanguageContext.GetScriptLanguageEntry(productionCompleteTitle), info, actionSprite, unitSprite );
        }
        else if( productionQueueType == ProductionQueueType.Defense ){
            var actionSprite = ResourceManager.GetActionSpriteResource("icon_defenses");
	        // Defenses are reported as construction rather than production, with the defenses
	        // action icon.
	        var constructionCompleteText = MeltaTro.Localization.LanguageContextHelper.GetNameFromMold("unit", notificationData.lastUnitSubtype);
	        string info = string.Format(LanguageContext.GetScriptLanguageEntry(constructionCompleteInfo), constructionCompleteText);
            SetBasicIconNotificationData(notificationData, basicIconNotification, LanguageContext.GetScriptLanguageEntry(constructionCompleteTitle), info, actionSprite, unitSprite);
        }
        else if( productionQueueType == ProductionQueueType.Infantry ){
            var actionSprite = ResourceManager.GetActionSpriteResource("icon_training");
            
            // Infantry are reported as training, with the training action icon.
            var trainingCompleteText = MeltaTro.Localization.LanguageContextHelper.GetNameFromMold("unit", notificationData.lastUnitSubtype);
	        string info = string.Format(LanguageContext.GetScriptLanguageEntry(trainingCompleteInfo), trainingCompleteText);
            SetBasicIconNotificationData(notificationData, basicIconNotification, LanguageContext.GetScriptLanguageEntry(trainingCompleteTitle), info, actionSprite, unitSprite);
        }
        else if( productionQueueType == ProductionQueueType.Hospital ){
            var actionSprite = ResourceManager.GetActionSpriteResource("icon_healing");
            // Healing uses the message as is, with no string.Format call, because it names no
            // unit.
            string info = LanguageContext.GetScriptLanguageEntry(healingCompleteInfo);
            SetBasicIconNotificationData(notificationData, basicIconNotification, LanguageContext.GetScriptLanguageEntry(healingCompleteTitle), info, actionSprite, unitSprite);
        }

        return notificationUI;
    }

}
