/*
 * Builds the battle report row for an alliance rally against a map location rather than a player.
 * It follows the same steps as the player-rally row: it instantiates the battle prefab, fills the
 * time and combat data, sets share visibility, sets the outcome header and shows the losses. The
 * difference is that the target name comes from the LocationMold for the notification's subtype,
 * and no enemy tag is used.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Data.Utils;

public class InteractRallyNPCAllianceNotificationComponent : NotificationComponent<InteractRallyNPCAllianceNotification>
{
    public override GameObject GetNotificationUI(InteractRallyNPCAllianceNotification notificationData, Transform transform)
    {
        GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.battleNotificationPrefab, transform);
        ComponentPanelBattleNotification battleNotificationComponent = notificationObject.GetComponent<ComponentPanelBattleNotification>();
        // time_ago is a format string whose {0} receives the time elapsed since the notification
        // was sent.
        battleNotificationComponent.timeLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry("time_ago"), TimeUtils.GetTimeSince(notificationData.notification.SentTime));
        battleNotificationComponent.SetCombatNotificationData(new CombatDisplayData(notificationData), notificationData);

        // Shows the share button only for a shareable notification when the current player has an
        // alliance, and hides it otherwise.
        if ((notificationData.notification.IsShareable()) && (MeltaTro.Data.Player.GetCurrentPlayer()).HasAlliance())
        {
            battleNotificationComponent.shareButton.gameObject.SetActive(true);
        }
        else
        {
            battleNotificationComponent.shareButton.gameObject.SetActive(false);
        }

        CombatOutcome outcome = CombatMarchNotificationComponent.GetMarchOutcomeForDisplay(notificationData.source, notificationData.outcome);
        // subtype selects the LocationMold whose name is a server-side language key. A mold must
        // exist for that subtype, since its name is read directly.
        LocationMold targetNpcMold = MoldManager.Get().GetMold<LocationMold>(notificationData.subtype);
        string targetUsername = LanguageContext.GetServerLanguageEntry(targetNpcMold.name);
        // No tag is looked up for location targets, so the header helper receives null.
        string enemyTag = null;
        string marchDisplayString = CombatMarchNotificationComponent.ReturnDisplayString(notificationData.source, true);

        // Power and Annihilation variants share a header. Any other outcome matches no case and
        // leaves the header unset.
        switch (outcome)
        {
            case CombatOutcome.DefeatPower:
            case CombatOutcome.DefeatAnnihilation:
                CombatMarchNotificationComponent.HandleSettingHeaderData(battleNotificationComponent, CombatResultSprites.DefeatIcon, CombatResultSprites.SmallBannerDefeat, "defeat_text", marchDisplayString, targetUsername, enemyTag);
                break;
            case CombatOutcome.DrawPower:
            case CombatOutcome.DrawAnnihilation:
                CombatMarchNotificationComponent.HandleSettingHeaderData(battleNotificationComponent, CombatResultSprites.DrawIcon, CombatResultSprites.SmallBannerDraw, "draw_text", marchDisplayString, targetUsername, enemyTag);
                break;
            case CombatOutcome.VictoryPower:
            case CombatOutcome.VictoryAnnihilation:
                CombatMarchNotificationComponent.HandleSettingHeaderData(battleNotificationComponent, CombatResultSprites.VictoryIcon, CombatResultSprites.SmallBannerVictory, "victory_text", marchDisplayString, targetUsername, enemyTag);
                break;
        }

        // The attacker's deaths count as the player's losses and the defender's deaths as the
        // enemy's losses.
        long playerDeathCount = notificationData.combatResult.attacker.GetTotalDeaths();
        long enemyDeathCount = notificationData.combatResult.defender.GetTotalDeaths();

        CombatMarchNotificationComponent.HandleDisplayTroopCounts(battleNotificationComponent, playerDeathCount, enemyDeathCount);
        CombatMarchNotificationComponent.HandleDisplayAdditionalInfo(battleNotificationComponent);

        return notificationObject;
    }
}
