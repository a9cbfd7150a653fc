/*
 * Builds the research completion notification on the icon prefab. It shows the research name and
 * the new level, with a research-specific sprite and the research action icon.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;

using MeltaTro.Data;

public class ResearchLevelupProgressNotificationComponent : NotificationComponent<ResearchLevelupProgressNotification>
{
	[Translate("Research Completed", false)] public const string researchLevelupTitle = "notification_research_levelup_title";
	[Translate("{0} is now level {1}", false)] public const string researchLevelupInfo = "notification_research_levelup";

    public override GameObject GetNotificationUI(ResearchLevelupProgressNotification notificationData, Transform transform){
    
        var notificationUI = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicIconNotificationPrefab,transform);
        var basicIconNotification = notificationUI.GetComponent<ComponentPanelBasicIconNotification>();

        // The research name comes from its mold via researchSubtype and fills {0}, and the level
        // fills {1}. A research at level 3 therefore reads "<name> is now level 3".
        string info = string.Format(LanguageContext.GetScriptLanguageEntry(researchLevelupInfo), MeltaTro.Localization.LanguageContextHelper.GetResearchNameFromMold(notificationData.researchSubtype), notificationData.level);
        // The subtype is reduced to a research type, and SpriteUtils looks up the thumbnail by
        // that type, unlike the action icon, which comes from ResourceManager.
        var researchType = EnumUtils.GetResearchType(notificationData.researchSubtype);
        Sprite researchSprite = SpriteUtils.GetSprite(researchType);

        Sprite actionSprite = ResourceManager.GetActionSpriteResource("icon_research");

        SetBasicIconNotificationData(notificationData, basicIconNotification, LanguageContext.GetScriptLanguageEntry(researchLevelupTitle), info, actionSprite, researchSprite);
        return notificationUI;

    }

}
