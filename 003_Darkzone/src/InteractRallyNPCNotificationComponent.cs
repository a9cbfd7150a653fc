/*
 * Builds a battle-style card for a rally against an NPC location, using the battle notification
 * prefab. CombatDisplayData built from the notification goes to SetCombatNotificationData. Static
 * helpers on CombatMarchNotificationComponent then choose the displayed outcome, set the header,
 * and fill in troop losses and additional info. Unread styling and share button visibility are
 * applied in between.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.UI;
using MeltaTro;
using MeltaTro.Data;
using MeltaTro.Localization;
using MeltaTro.Scene;
using MeltaTro.UI;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;

public class InteractRallyNPCNotificationComponent : MarchNotificationComponent<InteractRallyNPCNotification>
{
        /// <summary>
        /// Get the notification object from a data object.
        /// </summary>
        public override GameObject GetNotificationUI(InteractRallyNPCNotification notificationData, Transform transform)
        {
            // Instantiate the notification
            GameObject notification = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.battleNotificationPrefab, transform);
            ComponentPanelBattleNotification cpbsr = notification.GetComponent<ComponentPanelBattleNotification>();

            cpbsr.timeLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry("time_ago"), TimeUtils.GetTimeSince(notificationData.notification.SentTime));

            cpbsr.SetCombatNotificationData(new CombatDisplayData(notificationData), notificationData);

            // Unread notifications bold the header, loss, destroyed, final info and time labels,
            // highlight the time and show the new indicator. Read ones keep the prefab's styling.
            if (!notificationData.notification.Read)
            {
                cpbsr.headerText.fontStyle = FontStyle.Bold;
                cpbsr.troopsLost.fontStyle = FontStyle.Bold;
                cpbsr.enemyTroopsDestroyed.fontStyle = FontStyle.Bold;
                cpbsr.finalInfoString.fontStyle = FontStyle.Bold;
                cpbsr.timeLabel.fontStyle = FontStyle.Bold;
                cpbsr.timeLabel.color = TextUtils.highlightedColor;
                cpbsr.newIndicator.gameObject.SetActive(true);
            }

            // The share button shows only for a shareable notification while the current player is
            // in an alliance. Otherwise it is explicitly hidden.
            if (notificationData.notification.IsShareable() && MeltaTro.Data.Player.GetCurrentPlayer().HasAlliance())
            {
                cpbsr.shareButton.gameObject.SetActive(true);
            }
            else
            {
                cpbsr.shareButton.gameObject.SetActive(false);
            }

            // The displayed outcome is derived from both the source and the raw outcome, not from
            // the outcome alone.
            CombatOutcome outcome = CombatMarchNotificationComponent.GetMarchOutcomeForDisplay(notificationData.source, notificationData.outcome);

            LocationMold mold = MoldManager.Get().GetMold<LocationMold>(notificationData.locationSubtype);
            string locationTitle = LanguageContext.GetServerLanguageEntry(mold.name);
            // playerName is left null, so the header gets only the location title from the mold's
            // server language entry.
            string playerName = null;
            string message = CombatMarchNotificationComponent.ReturnDisplayString(notificationData.source, true);
            
            // Each Annihilation and Power pair shares one icon, banner and text key. An outcome
            // matching no case leaves the header unset by this switch.
            switch (outcome)
            {
                case CombatOutcome.DefeatAnnihilation: case CombatOutcome.DefeatPower:
                    CombatMarchNotificationComponent.HandleSettingHeaderData(cpbsr, CombatResultSprites.DefeatIcon, CombatResultSprites.SmallBannerDefeat,
                        "defeat_text", message, locationTitle, playerName);
                    break;
                case CombatOutcome.DrawAnnihilation: case CombatOutcome.DrawPower:
                    CombatMarchNotificationComponent.HandleSettingHeaderData(cpbsr, CombatResultSprites.DrawIcon, CombatResultSprites.SmallBannerDraw,
                        "draw_text", message, locationTitle, playerName);
                    break;
                case CombatOutcome.VictoryAnnihilation: case CombatOutcome.VictoryPower:
                    CombatMarchNotificationComponent.HandleSettingHeaderData(cpbsr, CombatResultSprites.VictoryIcon, CombatResultSprites.SmallBannerVictory,
                        "victory_text", message, locationTitle, playerName);
                    break;
            }

            // Total deaths on each side of the combat result are passed to
            // HandleDisplayTroopCounts, attacker first.
            long attackerTroopsLost = notificationData.combatResult.attacker.GetTotalDeaths();
            long defenderTroopsLost = notificationData.combatResult.defender.GetTotalDeaths();

            CombatMarchNotificationComponent.HandleDisplayTroopCounts(cpbsr, attackerTroopsLost, defenderTroopsLost);
            CombatMarchNotificationComponent.HandleDisplayAdditionalInfo(cpbsr);

            return notification;
        }
    }
