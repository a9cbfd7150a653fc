/*
 * Applies social and alliance notifications for the current player: HandleNotification unwraps the
 * network event, dispatches on source, then raises OnNotificationProcessed through MessageQueue.
 * Invites flag a cached alliance, kicks remove the player from their alliance and announce it, and
 * ally rescues return a captured hero to the home city's primary hero structure.
 */
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Net;
using BelsaNex.ClientUnity.Net.Event;
using BelsaNex.ClientUnity.Net.Notifications;
using MeltaTro.Scene;
using MeltaTro.Utils;
using MeltaTro.Data;
using System;
using System.Collections.Generic;

public class SocialNotificationProcessor : INotificationProcessor {

    public event EventHandler OnNotificationProcessed;

    public void HandleNotification(object sender, AbstractNotificationEvent abstractEvent) {
        NetworkNotificationEvent networkEvent = (NetworkNotificationEvent)abstractEvent;
        HandleSocial((SocialNotification)networkEvent.BaseNotification);

        MessageQueue.Invoke(OnNotificationProcessed, sender, abstractEvent);
    }

    private void HandleSocial(SocialNotification notification) {
        var player = Player.GetCurrentPlayer();
        switch (notification.source) {
            // Leader, promote and demote notifications cause no change here; any other unlisted
            // source is ignored too.
            case NotificationSource.Leader:
            case NotificationSource.Promote:
            case NotificationSource.Demote:
                break;
            case NotificationSource.Invite:
                HandleAllianceInvite(player, notification);
                break;
            case NotificationSource.Kick:
                HandleAllianceKick(player);
                break;
            case NotificationSource.AllyRescue:
                HandleAllyRescue((AllyRescueSocialNotification)notification);
                break;
        }
    }

    private void HandleAllianceInvite(Player player, SocialNotification notification) {
        GameSession currentSession = GameSession.GetCurrentSession();
        if (currentSession == null) {
            return;
        }

        AllianceSystemCache cache = currentSession.GetAllianceSystemCache();

        // The invite flag is set only if the alliance is already in the session cache; otherwise
        // nothing is fetched and the invite is not recorded.
        if (cache.HasContainer(notification.allianceUid)) {
            var container = cache.GetContainer(notification.allianceUid);
            if (container.HasAllianceCached()) {
                Alliance alliance = container.LookupAlliance();
                alliance.InvitedPlayer = true;
            }
        }
    }

    private void HandleAllianceKick(Player player) {
        // Remove player from alliance
        AllianceNotificationProcessor.RemoveAllianceMember(player.UniqueId, player.allianceUID.GetUniqueId());
        player.ExitAlliance();
        // Emit event
        PlayerEvents.FireAllianceEvent(new AllianceEventArgs(player.NetworkAlliance, AllianceEventType.Kicked));
    }

    private void HandleAllyRescue(AllyRescueSocialNotification notification) {
        Player player = Player.GetCurrentPlayer();
        // Rescues addressed to another player are ignored, as are ones with no hero payload.
        if (player == null || notification.playerUid != player.UniqueId) {
            return;
        }
        if (notification.hero == null) {
            LogUtils.LogError("Hero rescued is null");
            return;
        }

        City home = player.GetHome();
        Hero hero = player.GetHeroCapturedByEnemy();
        if (hero == null) {
            // As in the execution handler, a hero is built from the payload when no captured hero
            // is on record.
            hero = notification.hero.CreateHero(true);
        }
        Structure structure = home.GetPrimaryHeroStructure();
        structure.AddHero(hero);

        // Remove the hero from captured lists
        List<CapturedHeroes> capturedHeroesList = player.NetworkCapturedHeroes;
        if (capturedHeroesList != null && capturedHeroesList.Count > 0) {
            // Only the first captured entry is removed, and an emptied list is replaced by null.
            capturedHeroesList.RemoveAt(0);

            if (capturedHeroesList.Count == 0) {
                player.SetCapturedHeroes(null);
            }
        }

        // Rescued is fired before Stationed, following the steps above: the hero is freed first
        // and then placed in the structure.
        PlayerEvents.FireHeroEvent(new HeroEventArgs(hero, HeroEventArgs.HeroEventType.Rescued));
        PlayerEvents.FireHeroEvent(new HeroEventArgs(hero, HeroEventArgs.HeroEventType.Stationed));
    }

    public void AddNotification(INotification notification) {
        Player player = Player.GetCurrentPlayer();
        if (player != null) {
            player.AddNotification((BelsaNex.ClientUnity.Data.Notification)notification);
        }
    }
}
