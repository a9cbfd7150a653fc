/*
 * Processes progress notifications: it unwraps the network event, passes the payload to
 * HandleProgress, which takes no action, and raises OnNotificationProcessed. Unlike the misc
 * processor, it does not check for a current player first. AddNotification stores notifications on
 * the current player when one exists.
 */
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Net;
using BelsaNex.ClientUnity.Net.Event;
using BelsaNex.ClientUnity.Net.Notifications;
using MeltaTro.Scene;
using System;
using UnityEngine;

public class ProgressNotificationProcessor : INotificationProcessor {

    public event EventHandler OnNotificationProcessed;

    public void HandleNotification(object sender, AbstractNotificationEvent abstractEvent) {
        NetworkNotificationEvent networkEvent = (NetworkNotificationEvent)abstractEvent;
        // Both casts throw if the event or the payload is of another type.
        HandleProgress((ProgressNotification)networkEvent.BaseNotification);

        MessageQueue.Invoke(OnNotificationProcessed, sender, abstractEvent);
    }

    private void HandleProgress(ProgressNotification notification) { }

    public void AddNotification(INotification notification) {
        MeltaTro.Data.Player player = MeltaTro.Data.Player.GetCurrentPlayer();
        if (player != null) {
            player.AddNotification((BelsaNex.ClientUnity.Data.Notification)notification);
        }
    }
}
