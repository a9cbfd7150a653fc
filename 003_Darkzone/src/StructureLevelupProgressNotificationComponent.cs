/*
 * Builds the building upgrade completion notification on the icon prefab. The thumbnail is the
 * structure's icon and the action icon is the upgrade icon, while the message gives the structure
 * name and its new level.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;

public class StructureLevelupProgressNotificationComponent : NotificationComponent<StructureLevelupProgressNotification>
{
	[Translate("Building Completed", false)] public const string structureLevelupTitle = "notification_structure_levelup_title";
	[Translate("{0} is now level {1}", false)] public const string structureLevelupInfo = "notification_structure_levelup";

    public override GameObject GetNotificationUI(StructureLevelupProgressNotification notificationData, Transform transform)
    {
    
        var notificationUI = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicIconNotificationPrefab, transform );
        var basicIconNotification = notificationUI.GetComponent<ComponentPanelBasicIconNotification>();

        // The structure subtype is mapped to a structure type to find its icon sprite. The name in
        // the message is taken from the mold using the subtype itself.
        var structureIconSprite    = ResourceManager.GetStructureIconSpriteResource( EnumUtils.GetStructureType(notificationData.structureSubtype ) );
        var actionIconSprite       = ResourceManager.GetActionSpriteResource("icon_upgrade");

        // The structure name fills {0} and the level fills {1}.
        string info = string.Format(LanguageContext.GetScriptLanguageEntry(structureLevelupInfo), MeltaTro.Localization.LanguageContextHelper.GetStructureNameFromMold( notificationData.structureSubtype ), notificationData.level );        
        SetBasicIconNotificationData(notificationData, basicIconNotification, LanguageContext.GetScriptLanguageEntry(structureLevelupTitle), info, actionIconSprite, structureIconSprite);

        return notificationUI;
    }

}
