/*
 * Applies miscellaneous server notifications to the current player. HandleNotification unwraps the
 * network event and dispatches on the notification source to a handler that updates cities,
 * marches, heroes or titles, then raises OnNotificationProcessed through MessageQueue. When no
 * current player exists, the whole notification is dropped and the processed event is not raised.
 * AddNotification stores a notification on the current player and does nothing when there is none.
 */
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Net;
using BelsaNex.ClientUnity.Net.Event;
using BelsaNex.ClientUnity.Net.Notifications;
using MeltaTro.Scene;
using MeltaTro.Data;
using MeltaTro.Utils;
using System;
using System.Collections.Generic;

public class MiscNotificationProcessor : INotificationProcessor {

    public event EventHandler OnNotificationProcessed;

    public void HandleNotification(object sender, AbstractNotificationEvent abstractEvent) {
        Player player = Player.GetCurrentPlayer();
        if (player == null) {
            return;
        }

        // The event must be a NetworkNotificationEvent or this cast throws; the payload is
        // converted with as, so a payload of another type reaches HandleMisc as null.
        NetworkNotificationEvent networkEvent = (NetworkNotificationEvent)abstractEvent;
        HandleMisc(player, networkEvent.BaseNotification as MiscNotification);

        MessageQueue.Invoke(OnNotificationProcessed, sender, abstractEvent);
    }

    private void HandleMisc(Player player, MiscNotification notification) {
        // Each case casts to the notification subtype paired with its source; sources not listed
        // here are ignored.
        switch (notification.source) {
            case NotificationSource.CityDemolished:
                HandleCityDemolished(player, (CityDemolishedMiscNotification)notification);
                break;
            case NotificationSource.CityNuked: 
                HandleCityNuked(player, (CityNukedMiscNotification)notification);
                break;
            case NotificationSource.MarchNuked:
                HandleMarchNuked(player, (MarchNukedMiscNotification)notification);
                break;
            case NotificationSource.DroneReturned:
                // Drone notifications carry no data to apply; they only fire a drone event with
                // the returned or available type.
                PlayerEvents.FireDroneEvent(new DroneEventArgs(DroneEventType.Returned));
                break;
            case NotificationSource.DroneReady:
                PlayerEvents.FireDroneEvent(new DroneEventArgs(DroneEventType.Available));
                break;
            case NotificationSource.HeroRevived:
                HandleHeroRevived(player, (HeroRevivedMiscNotification)notification);
                break;
            case NotificationSource.HeroExecuted:
                HandleHeroExecuted(player, (HeroExecutedMiscNotification)notification);
                break;
            case NotificationSource.TitleGranted:
                HandleTitleGranted(player, (TitleGrantedMiscNotification)notification);
                break;
            case NotificationSource.TitleRevoked:
                HandleTitleRevoked(player, (TitleRevokedMiscNotification)notification);
                break;
        }
    }

    private void HandleTitleGranted(Player player, TitleGrantedMiscNotification notification) {
        PlayerUtils.GrantTitle(player, notification.titleSubtype, notification.allianceUid); 
    }

    private void HandleTitleRevoked(Player player, TitleRevokedMiscNotification notification) {
        // The title is cleared whenever one is set, even when it differs from the revoked subtype;
        // the mismatch is only logged.
        if (player.Title != null) {
            if (!player.Title.Equals(notification.titleSubtype)) {
                LogUtils.LogWarning("Existing title being revoked is not the same: " + notification.titleSubtype);
            }
            player.Title = null;
        } else {
            LogUtils.LogWarning("Title already revoked");
        }
    }

    private void HandleHeroExecuted(Player player, HeroExecutedMiscNotification notification) {
        if (player.Controller != null) {
            Hero hero = player.GetHeroCapturedByEnemy();
            if (hero == null) {
                // If the player has no captured hero on record, a hero is built from the
                // notification payload so the execution still applies.
                hero = notification.hero.CreateHero(true);
            }
            HeroUtils.Execute(hero);

            List<CapturedHeroes> capturedHeroesList = player.NetworkCapturedHeroes;
            if (capturedHeroesList != null && capturedHeroesList.Count > 0) {
                // Only the first captured entry is removed; when that empties the list, the
                // captured heroes are set to null rather than left as an empty list.
                capturedHeroesList.RemoveAt(0);

                if (capturedHeroesList.Count == 0) {
                    player.SetCapturedHeroes(null);
                }
            }
        }
    }

    private void HandleHeroRevived(Player player, HeroRevivedMiscNotification notification) {
        if (player.Controller != null) {
            // Revive runs before the hero lookup, and the xp loss from the notification is
            // deducted through the player's controller.
            HeroUtils.Revive();
            var hero = player.GetHero();
            if (hero == null) {
                LogUtils.LogError("Unable to find hero to apply xp loss to.");
            }
            player.Controller.DeductHeroXp(hero, notification.xpLost);
        }
    }

    private void HandleMarchNuked(Player player, MarchNukedMiscNotification notification) {
        March nukedMarch = player.GetMarch(notification.marchId);
        if (nukedMarch != null) {
            nukedMarch.InteractFailed();
        }
    }

    private void HandleCityNuked(Player player, CityNukedMiscNotification notification) {
        City nukedCity = player.GetCity(notification.cityUid);
        if (nukedCity != null) {
            nukedCity.Nuke();
        }
    }

    private void HandleCityDemolished(Player player, CityDemolishedMiscNotification notification) {
        City demolishedCity = player.GetCity(notification.uid);
        if (demolishedCity != null) {
            // A city that is not marked as demolishing is still demolished; the state mismatch is
            // only logged as a warning.
            if (!demolishedCity.IsDemolishing()) {
                LogUtils.LogWarning("City demolish, but city does not have a demolish time.");
            }
            player.Controller.DemolishCity(demolishedCity, false);
        } else {
            LogUtils.LogError("City demolish notification could not find the city to demolish.");
        }
    }

    public void AddNotification(INotification notification) {
        Player player = Player.GetCurrentPlayer();
        if (player != null) {
            // The notification is cast to the client Notification type before being stored, so an
            // INotification of any other type throws here.
            player.AddNotification((BelsaNex.ClientUnity.Data.Notification)notification);
        }
    }
}
