/*
 * Reads per-server limits from the current session's server config and edits players held in the
 * session's player cache. It also stamps titles with the granting alliance and the server time
 * before assigning them to a player. The title overloads feed into one another: a subtype is
 * looked up as a mold, the mold is cast to Title, and the last overload does the stamping.
 */
using System;
using Darkzone.Game.Data.Json;
using Darkzone.Game.UI;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.Data
{
    public static class PlayerUtils
    {
        /// <summary>
        /// Default used by GetConversationLimit both when the config lacks the key and when there
        /// is no config at all.
        /// </summary>
        private const int ConversationLimit = 15;

        /// <summary>
        /// When a config exists but has no "blocked_player_limit" key this returns -1, while no
        /// config returns 0; the notification, cache and NAP alliance limits below follow the same
        /// pattern.
        /// </summary>
        public static int GetBlockedPlayerLimit()
        {
            var serverConfig = GameSession.GetCurrentServerConfig();
            return (serverConfig != null) ? serverConfig.GetInteger("blocked_player_limit", -1) : 0;
        }

        public static int GetConversationLimit()
        {
            var serverConfig = GameSession.GetCurrentServerConfig();
            return (serverConfig != null) ? serverConfig.GetInteger("conversation_limit", ConversationLimit) : ConversationLimit;
        }

        public static int GetNotificationLimit()
        {
            var serverConfig = GameSession.GetCurrentServerConfig();
            return (serverConfig != null) ? serverConfig.GetInteger("notification_limit", -1) : 0;
        }

        public static int GetCacheLimit()
        {
            var serverConfig = GameSession.GetCurrentServerConfig();
            return (serverConfig != null) ? serverConfig.GetInteger("cache_limit", -1) : 0;
        }

        public static int GetNapAllianceLimit()
        {
            var serverConfig = GameSession.GetCurrentServerConfig();
            return (serverConfig != null) ? serverConfig.GetInteger("nap_alliance_limit", -1) : 0;
        }

        public static int[] GetShelterTimes()
        {
            var serverConfig = GameSession.GetCurrentServerConfig();
            // Null when either the config or its "shelter_times" entry is missing.
            return (serverConfig != null) ? serverConfig.GetIntegerArray("shelter_times", null) : null;
        }

        #region Cache & Player Utils

        /// <summary>
        /// Calls modifyFunc on the cached Player only when a session exists, the cache has a
        /// container for playerUid, and that container holds a loaded player; the return value
        /// tells whether the callback ran.
        /// </summary>
        public static bool ModifyCachedPlayer(long playerUid, Action<Player> modifyFunc)
        {
            GameSession gameSession = GameSession.GetCurrentSession();
            if (gameSession != null && gameSession.GetPlayerCache().HasContainer(playerUid))
            {
                PlayerContainer container = gameSession.GetPlayerCache().GetContainer(playerUid);
                if (container.HasPlayerCached())
                {
                    Player targetplayer = container.LookupPlayer();
                    modifyFunc.Invoke(targetplayer);
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Player Title Utilities

        public static void GrantTitle(Player player, string titleSubtype, long allianceUid)
        {
            // A missing mold is logged and the grant is skipped, leaving player.Title unchanged.
            TitleMold mold = MoldManager.Get().GetMold<TitleMold>(titleSubtype);
            if (mold == null)
            {
                LogUtils.LogError("Unable to grant title as it's missing: " + titleSubtype);
                return;
            }
            GrantTitle(player, mold, allianceUid);
        }

        public static void GrantTitle(Player player, TitleMold titleMold, long allianceUid)
        {
            GrantTitle(player, (Title) titleMold, allianceUid);
        }

        public static void GrantTitle(Player player, Title title, long allianceUid)
        {
            // GrantedTime comes from the server clock in seconds rather than the device clock.
            title.GrantedTime = TimerManager.GetServerTimeSeconds();
            title.GrantedBy = allianceUid;
            player.Title = title;
        }

        #endregion
    }
}
