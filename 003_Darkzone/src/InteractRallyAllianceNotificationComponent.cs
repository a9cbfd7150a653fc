/*
 * Builds the battle report row for an alliance rally against another player. It instantiates the
 * battle notification prefab under the given transform, fills the elapsed time and combat data,
 * and shows the share button only when allowed. It then uses static helpers on
 * CombatMarchNotificationComponent to set the outcome header and loss counts. The header call
 * depends on the outcome, target name, enemy tag and march label computed just before it.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Data.Utils;
using MeltaTro.Data;

public class InteractRallyAllianceNotificationComponent : NotificationComponent<InteractRallyAllianceNotification>
{
    public override GameObject GetNotificationUI(InteractRallyAllianceNotification notificationData, Transform transform)
    {
        GameObject notificationObject = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.battleNotificationPrefab, transform);
        ComponentPanelBattleNotification battleNotificationComponent = notificationObject.GetComponent<ComponentPanelBattleNotification>();
        // time_ago is a format string whose {0} receives the result of TimeUtils.GetTimeSince for
        // the notification's sent time.
        battleNotificationComponent.timeLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry("time_ago"), TimeUtils.GetTimeSince(notificationData.notification.SentTime));
        battleNotificationComponent.SetCombatNotificationData(new CombatDisplayData(notificationData), notificationData);

        // Sharing needs both a shareable notification and a current player who has an alliance.
        // The button is set explicitly in both branches, so its state never depends on the
        // prefab's default.
        if ((notificationData.notification.IsShareable()) && (Player.GetCurrentPlayer()).HasAlliance())
        {
            battleNotificationComponent.shareButton.gameObject.SetActive(true);
        }
        else
        {
            battleNotificationComponent.shareButton.gameObject.SetActive(false);
        }

        // The header uses the outcome returned by GetMarchOutcomeForDisplay for the march source,
        // not notificationData.outcome directly.
        CombatOutcome outcome = CombatMarchNotificationComponent.GetMarchOutcomeForDisplay(notificationData.source, notificationData.outcome);
        string targetUsername = MeltaTro.Data.Player.GetDisplayName(notificationData.targetOwnerName);
        string enemyTag = CombatMarchNotificationComponent.GetEnemyTag(notificationData.source, notificationData.allianceTag, notificationData.targetAllianceTag);
        string marchDisplayString = CombatMarchNotificationComponent.ReturnDisplayString(notificationData.source, true);

        // Power and Annihilation variants share a header. Any other outcome matches no case and
        // leaves the header untouched.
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

        // Losses are read with the attacker as the player's side and the defender as the enemy's
        // side, whatever the source.
        long playerDeathCount = notificationData.combatResult.attacker.GetTotalDeaths();
        long enemyDeathCount = notificationData.combatResult.defender.GetTotalDeaths();

        CombatMarchNotificationComponent.HandleDisplayTroopCounts(battleNotificationComponent, playerDeathCount, enemyDeathCount);
        CombatMarchNotificationComponent.HandleDisplayAdditionalInfo(battleNotificationComponent);

        return notificationObject;
    }
}
