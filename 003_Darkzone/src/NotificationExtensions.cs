/*
 * Extension methods that sort raw notifications into display categories and decide whether a
 * report may be shared. IsShareable relies on GetCategory: it keeps only Hostile notifications of
 * the current player, orders them newest first, and requires the given one, plus any sharing its
 * sent time, to sit within the first 50 before checking its source.
 */
using System;
using System.Collections.Generic;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Data;

public static class NotificationExtensions
{
    /// <summary>
    /// Maps the subtype to a category; only march notifications look further, at their intent data.
    /// </summary>
    public static NotificationCategory GetCategory(this BelsaNex.ClientUnity.Data.Notification notification)
    {
        switch (notification.Subtype)
        {
            case "alliance":
                return NotificationCategory.Alliance;
            case "progress":
                return NotificationCategory.Progress;
            case "march":
                string intentString = notification.GetData("intent");
                if (intentString != null)
                {
                    // The intent text must be an integer, since long.Parse throws on anything
                    // else. Hunt is General, hostile intents Hostile, all others Passive.
                    MarchIntent intent = (MarchIntent)long.Parse(intentString);
                    switch (intent)
                    {
                        case MarchIntent.Hunt:
                            return NotificationCategory.General;
                        default:
                            if (MarchUtils.IsHostileIntent(intent))
                            {
                                return NotificationCategory.Hostile;
                            }
                            else
                            {
                                return NotificationCategory.Passive;
                            }
                    }
                }
                else
                {
                    // A march notification without intent data is logged and treated as Passive.
                    LogUtils.LogError("Null intent for notification with march subtype");
                    return NotificationCategory.Passive;
                }
            default:
                return NotificationCategory.General;
        }
    }

    /*
	 * Valid if it's a battle/attack type report and its in slot 50 or below
	 */
    public static bool IsShareable(this Notification notification)
    {
        var allNotifications = new List<Notification>();
        allNotifications.AddRange(Player.GetCurrentPlayer().GetNotifications());

        var filteredNotifications = allNotifications.FindAll(x => GetCategory(x) == NotificationCategory.Hostile);
        // Newest first, so index 0 is the latest hostile notification and index 49 the fiftieth.
        filteredNotifications.Sort(CompareNotificationSentTime);
        int index = filteredNotifications.IndexOf(notification);
        if (index > 49)
        {
            return false;
        }
        //In case there are multiple notifications in the list with the same sent time. They will all be sharable or none of them sharable.
        var matches = filteredNotifications.FindAll(x => x.SentTime == notification.SentTime);
        // Ties may sort in any order, so every tied entry is checked: with the notification at 48
        // and two tied ones at 49 and 50, the one at 50 gives false.
        if (matches.Count > 1)
        {
            for (var i = 0; i < matches.Count; i++)
            {
                index = filteredNotifications.IndexOf(matches[i]);
                if (index > 49)
                {
                    return false;
                }
            }
        }
        // Only interaction attacks on a march or city and being attacked are shareable sources.
        switch (EnumUtils.GetNotificationSource(notification.GetData("source")))
        {
            case NotificationSource.InteractAttackMarch:
            case NotificationSource.InteractAttackCity:
            case NotificationSource.Attacked:
                break;
            default:
                return false;
        }
        return true;
    }

    private static int CompareNotificationSentTime(Notification a, Notification b)
    {
        // Reversed comparison gives descending sent time.
        return b.SentTime.CompareTo(a.SentTime);
    }
}
