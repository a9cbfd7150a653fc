/*
 * Extension queries over a Player's cached client data: whether any of its marches has a hostile
 * intent, which conversation holds the newest message, and which social notification carries an
 * invite from a given alliance. The private helpers read one string field from a notification's
 * data and parse it, returning the type's default when the key is absent.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.Data
{
    public static class PlayerExtensions
    {
        /// <summary>
        /// Returns false for a null player or for a null or empty march list; otherwise returns
        /// true as soon as one march's intent is judged hostile by MarchUtils.
        /// </summary>
        public static bool HasHostileDeployments(this Player player)
        {
            if (player == null)
            {
                return false;
            }
            var marches = player.GetMarches();
            if (marches == null || marches.Count == 0)
            {
                return false;
            }
            for (int i = 0, count = marches.Count; i < count; ++i)
            {
                var march = marches[i];
                if (MarchUtils.IsHostileIntent(march.Intent))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Seeds the result with the first conversation, then scans all of them, index 0 included,
        /// keeping whichever has the latest message SentTime. The time must be strictly greater, so
        /// on a tie the earlier list entry wins: times 50, 80 and 80 select the second
        /// conversation. Conversations without messages are logged and skipped, so if every one is
        /// empty the first conversation is returned.
        /// </summary>
        public static Conversation GetMostRecentConversation(this Player player)
        {
            var conversations = player.conversations;
            if (conversations == null || conversations.Count == 0)
            {
                return null;
            }
            var targetConversation = player.conversations[0];
            var towmostRecentMessage = targetConversation.GetMostRecentMessage();
            for (var i = 0; i < conversations.Count; ++i)
            {
                var anotherConversation = conversations[i];
                var anotherRecentMessage = anotherConversation.GetMostRecentMessage();

                if (anotherRecentMessage == null)
                {
                    // This Happens: Server does not send empty Conversations
                    LogUtils.LogError("Conversation with [" + anotherConversation.Target + "] has no messages!");
                    continue;
                }
                // This Happens: Also when a Conversation is completely empty
                if (towmostRecentMessage == null || anotherRecentMessage.SentTime > towmostRecentMessage.SentTime)
                {
                    targetConversation = anotherConversation;
                    towmostRecentMessage = anotherRecentMessage;
                }
            }
            return targetConversation;
        }

        /// <summary>
        /// Returns the first notification whose Subtype is "social", whose "source" data is
        /// "invite" and whose "alliance_uid" parses to the given uid, or null when none matches.
        /// </summary>
        public static Notification GetInviteNotification(this Player player, long allianceUid)
        {
            List<Notification> notifications = player.GetNotifications();
            for (var i = 0; i < notifications.Count; ++i)
            {
                var notification = notifications[i];
                if (notification.Subtype.Equals("social"))
                {
                    string source = notification.GetData("source");
                    if (source.Equals("invite"))
                    {
                        long inviteAllianceUid = ParseLong(notification, "alliance_uid");
                        if (inviteAllianceUid == allianceUid)
                        {
                            return notification;
                        }
                    }
                }
            }
            return null;
        }

        #region private fields

        /// <summary>
        /// Runs parseFunc only when the key is present; a missing key yields default(T), so
        /// ParseLong gives 0 and ParseBoolean gives false.
        /// </summary>
        private static T TryGetData<T>(Notification notification, string key,
                                       BaseNotification.ParseData<T> parseFunc)
        {
            var data = notification.GetData(key);
            return data != null ? parseFunc(data) : default(T);
        }

        private static bool ParseBoolean(Notification notification, string key)
        {
            // Only the exact string "1" counts as true.
            return TryGetData<bool>(notification, key, value => value.Equals("1"));
        }

        private static long ParseLong(Notification notification, string key)
        {
            return TryGetData<long>(notification, key, long.Parse);
        }

        #endregion
    }
}
