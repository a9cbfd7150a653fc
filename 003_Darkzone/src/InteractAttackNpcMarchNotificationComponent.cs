/*
 * Builds the battle notification for an attack the player made on an NPC location.
 * GetNotificationUI instantiates the NPC battle prefab, stores the notification data on it and
 * fills in the time since the notification was sent. HandleSettingHeaderData then sets the icon,
 * banner and header texts for the combat outcome. After that the method shows casualties from the
 * combat result, bolds the entry while it is unread, and shows the march intent. GetUnitFromData
 * and GetUnitDataFromKey turn a keyed data entry into a Unit by splitting an owner id off the key.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Utils;
using MeltaTro.Data;
using System;
using UnityEngine;

public class InteractAttackNpcMarchNotificationComponent : MarchNotificationComponent<InteractAttackNpcMarchNotification>
{
    public InteractAttackNpcMarchNotificationComponent() {

    }

    public override GameObject GetNotificationUI(InteractAttackNpcMarchNotification notificationData, Transform transform)
    {
        GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.npcBattleNotificationPrefab, transform);
        ComponentPanelNPCBattleNotification npcBattleNotification = notificationObject.GetComponent<ComponentPanelNPCBattleNotification>();
        npcBattleNotification.timeLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry("time_ago"), TimeUtils.GetTimeSince(notificationData.notification.SentTime));
        // The panel keeps this data, and the intent shown at the end is read back from it.
        npcBattleNotification.notificationData = notificationData;
        
       // The location mold, looked up by the notification's subtype, supplies the localized name
       // held in playerName that ends the subheader.
       LocationMold locationMold = MoldManager.Get().GetMold<LocationMold>(notificationData.subtype);
        string playerName = MeltaTro.Localization.LanguageContextHelper.GetNameFromMold("location", locationMold.subtype);

        string youAttackedText = "you_attacked_text";
        
        // Only the six outcomes below set the header; any other outcome leaves the prefab's icon,
        // banner and header untouched.
        switch (notificationData.outcome)
        {
            case CombatOutcome.DefeatAnnihilation:
            case CombatOutcome.DefeatPower:
                HandleSettingHeaderData(npcBattleNotification, CombatResultSprites.DefeatIcon, CombatResultSprites.SmallBannerDefeat, "defeat_text", youAttackedText, playerName);
                break;
            case CombatOutcome.DrawAnnihilation:
            case CombatOutcome.DrawPower:
                HandleSettingHeaderData(npcBattleNotification, CombatResultSprites.DrawIcon, CombatResultSprites.SmallBannerDraw, "draw_text", youAttackedText, playerName);
                break;
            case CombatOutcome.VictoryAnnihilation:
            case CombatOutcome.VictoryPower:
                HandleSettingHeaderData(npcBattleNotification, CombatResultSprites.VictoryIcon, CombatResultSprites.SmallBannerVictory, "victory_text", youAttackedText, playerName);
                break;
        }

        // Attacker deaths fill the troops-lost line and defender deaths fill the
        // enemy-troops-destroyed line.
        long playerTotalDeaths = notificationData.combatResult.attacker.GetTotalDeaths();
        long npcTotalDeaths = notificationData.combatResult.defender.GetTotalDeaths();
        
        npcBattleNotification.troopsLost.text = LanguageContext.GetScriptLanguageEntry("troops_lost_text") + "<color=white>" + TextUtils.DisplayShortenedValue(playerTotalDeaths) + "</color>";
        npcBattleNotification.enemyTroopsDestroyed.text = LanguageContext.GetScriptLanguageEntry("enemy_troops_destroyed_text") + "<color=white>" + TextUtils.DisplayShortenedValue(npcTotalDeaths) + "</color>";
        
        if(!notificationData.notification.Read)
        {
            npcBattleNotification.headerText.fontStyle= FontStyle.Bold;
            npcBattleNotification.troopsLost.fontStyle = FontStyle.Bold;
            npcBattleNotification.enemyTroopsDestroyed.fontStyle = FontStyle.Bold;
            npcBattleNotification.finalInfoString.fontStyle = FontStyle.Bold;
            npcBattleNotification.timeLabel.fontStyle = FontStyle.Bold;
            npcBattleNotification.timeLabel.color = TextUtils.highlightedColor;
            npcBattleNotification.newIndicator.gameObject.SetActive(true);
        }

        string operationText = MarchResources.GetOperationText(npcBattleNotification.notificationData.intent);
        npcBattleNotification.finalInfoString.text = LanguageContext.GetScriptLanguageEntry("intent_text") + "<color=white>" + operationText + "</color>";

        return notificationObject;
    }

    /// <summary>
    /// Sets the result icon and banner sprites and the localized header. The subheader is the
    /// localized subheader text directly followed by the name and an exclamation mark.
    /// </summary>
    private static void HandleSettingHeaderData(
        ComponentPanelNPCBattleNotification npcBattleNotification
        , CombatResultSprites theCombatIcon
        , CombatResultSprites headerBanner
        , string headerString
        , string subheaderString
        , string playerName)
    {
        npcBattleNotification.resultIcon.sprite = ResourceManager.GetBattleNotificationSpriteResource(theCombatIcon);
        npcBattleNotification.resultsBanner.sprite = ResourceManager.GetBattleReportSpriteResource(headerBanner);
        npcBattleNotification.headerText.text = LanguageContext.GetScriptLanguageEntry(headerString);
        npcBattleNotification.battleSubHeader.text = LanguageContext.GetScriptLanguageEntry(subheaderString) + playerName + "!";
    }

    /// <summary>
    /// Builds a Unit from one data entry. The key after startIndex yields the subtype and owner
    /// uid, and the entry's value is parsed with long.Parse, which throws if the value is not
    /// numeric.
    /// </summary>
    private MeltaTro.Data.Unit GetUnitFromData(MeltaTro.Data.Data data, int startIndex) {

        string unitSubtype;
        long unitsOwnerUid;

        GetUnitDataFromKey(data.Key, startIndex, out unitSubtype, out unitsOwnerUid);

        return MeltaTro.Data.Unit.Create(unitSubtype, unitsOwnerUid, long.Parse(data.Value));
    }

    /// <summary>
    /// Splits the key after startIndex at its last underscore when the trailing part passes
    /// IsNumeric. With startIndex 7, "prefix_tank_heavy_42" becomes "tank_heavy_42", which gives
    /// subtype "tank_heavy" and owner 42. A key with no underscore, or one with a non-numeric tail,
    /// keeps the whole remainder as the subtype with owner -1.
    /// </summary>
    private void GetUnitDataFromKey(string key, int startIndex, out string unitSubtype, out long ownerUid) {
        key = key.Substring(startIndex);
        int lastIndex = key.LastIndexOf("_");
        string lastIndexUid = lastIndex >= 0 ? key.Substring(lastIndex + 1) : null;
        if (lastIndexUid != null && CommonTextUtils.IsNumeric(lastIndexUid)) {
            unitSubtype = key.Substring(0, lastIndex);
            ownerUid = long.Parse(lastIndexUid);
        }
        else {
            unitSubtype = key;
            ownerUid = -1;
        }
    }
}
