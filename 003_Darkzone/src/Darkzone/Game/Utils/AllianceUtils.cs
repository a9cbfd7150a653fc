/*
 * Alliance helpers for the world map and social UI. The color functions rank the relation between
 * the local player and a target tag as NAP pact first, then same alliance, and fall back to the
 * enemy color whenever data is missing. The mothership functions find Secure marches interacting
 * inside a five-by-five square around a mothership, count them per alliance tag, and derive lock
 * state by comparing LockTime with server time. The remaining helpers read alliance settings from
 * server config and fetch alliance data from the session cache, invoking callbacks immediately or,
 * for member searches, once the members arrive.
 */
using System;
using System.Collections.Generic;
using Darkzone.Game.Data;
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using UnityEngine;

namespace Darkzone.Game.Utils
{
    public static class AllianceUtils
    {
        /* Begin Color Management */
        public static Color AllianceColor(Player currentPlayer, Player targetPlayer)
        {
            // A target without an alliance is shown as an enemy. The tag is taken from the
            // target's NetworkAlliance when it holds a non-empty tag, otherwise from the player's
            // AllianceTag field, and the tag overload then decides the color.
            if (!targetPlayer.HasAlliance())
            {
                return TextUtils.enemyColor;
            }
            string allianceTag = null;
            if (targetPlayer.NetworkAlliance != null)
            {
                allianceTag = targetPlayer.NetworkAlliance.Tag;
            }
            if (string.IsNullOrEmpty(allianceTag))
            {
                allianceTag = targetPlayer.AllianceTag;
            }
            return AllianceColor(currentPlayer, allianceTag);
        }

        public static Color AllianceColor(Player currentPlayer, string targetAllianceTag)
        {
            // Each early exit returns the enemy color: a null current player (also logged), a
            // current player with no alliance, or an empty target tag.
            if (currentPlayer == null)
            {
                LogUtils.LogError("Supplied currentPlayer is null");
                return TextUtils.enemyColor;
            }
            if (!currentPlayer.HasAlliance())
            {
                return TextUtils.enemyColor;
            }
            if (string.IsNullOrEmpty(targetAllianceTag))
            {
                return TextUtils.enemyColor;
            }
            // Without a NetworkAlliance the NAP list cannot be read, so this fallback only
            // compares against the player's cached AllianceTag and never yields the pact color.
            if (currentPlayer.NetworkAlliance == null)
            {
                LogUtils.LogError("Supplied currentPlayer has no NetworkAlliance");
                return string.IsNullOrEmpty(currentPlayer.AllianceTag)
                           ? TextUtils.enemyColor
                           : (targetAllianceTag.Equals(currentPlayer.AllianceTag) ? TextUtils.friendlyColor : TextUtils.enemyColor);
            }

            // Player's Alliance
            var currentPlayerAlliance = currentPlayer.NetworkAlliance;

            // Check Naps
            var currentPlayerNaps = currentPlayerAlliance.napAlliances;
            // NAP membership is checked before own-alliance membership, so a tag found in
            // napAlliances gets the pact color first. Matching is ordinal and case-sensitive, and
            // NAP entries with a null Tag are skipped.
            for (var i = 0; i < currentPlayerNaps.Count; ++i)
            {
                var alliance = currentPlayerNaps[i];
                if (alliance.Tag != null && alliance.Tag.Equals(targetAllianceTag))
                {
                    return TextUtils.pactColor;
                }
            }

            // Check Ally
            return targetAllianceTag.Equals(currentPlayerAlliance.Tag) ? TextUtils.friendlyColor : TextUtils.enemyColor;
        }

        /// <summary>
        /// Mirrors the Color overload but returns hex strings. It has no HasAlliance check, so a
        /// current player without an alliance goes straight on to the NetworkAlliance and tag
        /// comparisons.
        /// </summary>
        public static string AllianceColorHex(Player currentPlayer, string targetAllianceTag)
        {
            if (currentPlayer == null)
            {
                LogUtils.LogError("Supplied currentPlayer is null");
                return TextUtils.enemyHex;
            }
            if (string.IsNullOrEmpty(targetAllianceTag))
            {
                return TextUtils.enemyHex;
            }
            if (currentPlayer.NetworkAlliance == null)
            {
                LogUtils.LogError("Supplied currentPlayer has no NetworkAlliance");
                return string.IsNullOrEmpty(currentPlayer.AllianceTag)
                           ? TextUtils.enemyHex
                           : (targetAllianceTag.Equals(currentPlayer.AllianceTag) ? TextUtils.friendlyHex : TextUtils.enemyHex);
            }

            // Player's Alliance
            var currentPlayerAlliance = currentPlayer.NetworkAlliance;

            // Check Naps
            var currentPlayerNaps = currentPlayerAlliance.napAlliances;
            for (var i = 0; i < currentPlayerNaps.Count; ++i)
            {
                var alliance = currentPlayerNaps[i];
                if (alliance.Tag != null && alliance.Tag.Equals(targetAllianceTag))
                {
                    return TextUtils.pactHex;
                }
            }

            // Check Ally
            return targetAllianceTag.Equals(currentPlayerAlliance.Tag) ? TextUtils.friendlyHex : TextUtils.enemyHex;
        }

        /// <summary>
        /// Here the relation comes from Player.GetAlignmentWith: Ally maps to friendly,
        /// NonAggression maps to pact, and every other alignment maps to enemy.
        /// </summary>
        public static string AllianceColorHex(Player currentPlayer, Player otherPlayer)
        {
            PlayerAlignmentType alignment = currentPlayer.GetAlignmentWith(otherPlayer);
            if (alignment == PlayerAlignmentType.Ally)
            {
                return TextUtils.friendlyHex;
            }
            if (alignment == PlayerAlignmentType.NonAggression)
            {
                return TextUtils.pactHex;
            }
            return TextUtils.enemyHex;
        }

        /* Begin Mother Ship Management */
        public static List<WorldMapMarch> GetMotherShipContestingMarches(Location mothership, RealmGridData gridData)
        {
            int attackRadius = 5;
            int attackSize = 5;
            int halfSize = attackSize / 2;

            // top left corner of the attack square
            int tlX = mothership.X - halfSize;
            int tlY = mothership.Y - halfSize;

            // With attackSize 5, halfSize is 5 / 2 = 2, so a mothership at (10, 10) gives a
            // top-left of (8, 8) and an exclusive bottom-right of (13, 13). Destinations from 8 to
            // 12 on each axis are therefore inside the square.
            int brX = tlX + attackSize;
            int brY = tlY + attackSize;

            // The grid's players are copied into a new list before the current player is appended,
            // so the appended entry exists only in this local list.
            List<Player> players = new List<Player>();
            players.AddRange(gridData.GetPlayers());

            List<WorldMapMarch> contestingMarches = new List<WorldMapMarch>();

            // Include myself in the search
            players.Add(Player.GetCurrentPlayer());

            foreach (Player player in players)
            {
                // Filter by marches onlys
                foreach (var traveler in player.GetMarches())
                {
                    // A march qualifies only when its destination lies in the square, it is in the
                    // Interacting stage, and its intent is Secure; each qualifying march is
                    // wrapped together with its owning player.
                    if (traveler.DestinationX >= tlX
                        && traveler.DestinationX < brX
                        && traveler.DestinationY >= tlY
                        && traveler.DestinationY < brY
                        // The player is interacting with the target
                        && traveler.Stage == MarchStage.Interacting
                        // The player is intent on securing the mothership
                        && traveler.Intent == MarchIntent.Secure)
                    {
                        contestingMarches.Add(new WorldMapMarch(player, traveler));
                    }
                }
            }

            return contestingMarches;
        }

        /// <summary>
        /// Counts contesting marches whose owner's NetworkAlliance tag equals tag exactly, using an
        /// ordinal, case-sensitive comparison.
        /// </summary>
        public static int GetNumMotherShipContestingMarches(Location mothership, RealmGridData gridData, string tag)
        {
            int count = 0;
            foreach (var march in GetMotherShipContestingMarches(mothership, gridData))
            {
                if (march.player.NetworkAlliance.Tag.Equals(tag))
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Uses the same square as the grid overload, but finds marches through the world map's
        /// march controller with one lookup per cell instead of scanning player march lists; the
        /// default size probes 25 cells.
        /// </summary>
        public static List<WorldMapMarch> GetMotherShipContestingMarches(Location mothership)
        {
            int attackRadius = 5;
            int attackSize = 5;
            int halfSize = attackSize / 2;

            // top left corner of the attack square
            int tlX = mothership.X - halfSize;
            int tlY = mothership.Y - halfSize;

            int brX = tlX + attackSize;
            int brY = tlY + attackSize;

            WorldMapController controller = WorldMapController.Get();
            List<WorldMapMarch> contestingMarches = new List<WorldMapMarch>();

            for (int x = tlX; x < brX; ++x)
            {
                for (int y = tlY; y < brY; ++y)
                {
                    // Only a march in the Interacting stage with this cell as its destination
                    // comes back. Cells with no such march, or whose march intent is not Secure,
                    // add nothing.
                    WorldMapMarch march = controller.marchController.GetMarchByDestination(x, y, MarchStage.Interacting);
                    if (march == null)
                    {
                        continue;
                    }
                    // intent != secure
                    if (march.March.Intent != MarchIntent.Secure)
                    {
                        continue;
                    }
                    // A playermarch is interacting with the mothership
                    contestingMarches.Add(march);
                }
            }
            return contestingMarches;
        }

        /// <summary>
        /// Applies the grid overload's counting rule to the controller-based search.
        /// </summary>
        public static int GetNumMotherShipContestingMarches(Location mothership, string tag)
        {
            int count = 0;
            foreach (var march in GetMotherShipContestingMarches(mothership))
            {
                if (march.player.NetworkAlliance.Tag.Equals(tag))
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Maps LockTime to a state: zero or negative means Contested, a time still in the future
        /// means Secured, and a past time means Controlled. For example, with server time 1000, a
        /// LockTime of 0 gives Contested, 1500 gives Secured and 900 gives Controlled.
        /// </summary>
        public static MothershipStatusType GetMothershipState(Location location)
        {
            // Unlocked
            if (location.LockTime <= 0L)
            {
                // Contested
                return MothershipStatusType.Contested;
            }
            // Locked
            if (location.LockTime > TimerManager.GetServerTimeSeconds())
            {
                // Secured
                return MothershipStatusType.Secured;
            } // Else: Does not Requires Unlocking (Requires Resetting)
            // Controlled
            return MothershipStatusType.Controlled;
        }

        /// <summary>
        /// True only for a mothership in the Controlled or Secured state whose first
        /// allianceControl entry names allianceUid; later entries are not consulted.
        /// </summary>
        public static bool IsMotherShipCapturedBy(Location location, long allianceUid)
        {
            if (!location.IsMotherShip())
            {
                return false;
            }
            MothershipStatusType state = GetMothershipState(location);
            if (state != MothershipStatusType.Controlled && state != MothershipStatusType.Secured)
            {
                return false;
            }
            AllianceControl control = location.allianceControl[0];
            return control.Alliance == allianceUid;
        }

        /* Begin Alliance Management */
        public static bool CanInvite(Player sourcePlayer, Player targetPlayer)
        {
            // Checks run in order and the first failure returns false: no alliance, a Detached
            // alliance, open invites at or above the configured limit, no "invite" permission, or
            // an unexpired invite already sent to the target. An expired invite does not block a
            // new one.
            Alliance sourceAlliance = sourcePlayer.NetworkAlliance;
            if (sourceAlliance == null)
            {
                return false;
            }
            if (sourceAlliance.Status == AllianceStatus.Detached)
            {
                return false;
            }
            // check invite count...
            if (sourceAlliance.invites.Count >= GetAllianceInviteLimit())
            {
                return false;
            }
            // check player rank capabilities
            if (!Alliance.CheckPermission(sourcePlayer, "invite"))
            {
                return false;
            }
            // check alliance invite
            AllianceInvite invite = sourceAlliance.GetInvite(targetPlayer);
            if (invite != null && !invite.IsExpired())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each config getter returns the server value for its key, or the hard-coded default both
        /// when the key is missing and when there is no current config.
        /// </summary>
        public static int GetAllianceCreateCost()
        {
            ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
            return serverConfig != null ? serverConfig.GetInteger("alliance_create_cost", 1000) : 1000;
        }

        public static int GetAllianceInviteTimeout()
        {
            ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
            return serverConfig != null ? serverConfig.GetInteger("alliance_invite_timeout", 259200) : 259200;
        }

        public static int GetAllianceDeclineTimeout()
        {
            ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
            return serverConfig != null ? serverConfig.GetInteger("alliance_decline_timeout", 86400) : 86400;
        }

        public static int GetAllianceInviteLimit()
        {
            ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
            return serverConfig != null ? serverConfig.GetInteger("invite_limit", 50) : 50;
        }

        public static string GetHelpCurrency()
        {
            ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
            return serverConfig != null ? serverConfig.GetString("help_currency", null) : null;
        }

        public static int GetHelpCurrencyQuantity()
        {
            ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
            return serverConfig != null ? serverConfig.GetInteger("help_quantity_quantity", 100) : 100;
        }

        /* Begin Title Management */
        public static int GetTitleLock()
        {
            ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
            return serverConfig != null ? serverConfig.GetInteger("title_lock", 3600) : 3600;
        }

        public static string GetMotherShipLeaderTitle()
        {
            ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
            return serverConfig != null ? serverConfig.GetString("mothership_leader_title", "realm_leader") : "realm_leader";
        }

        /* Begin Alliance Request Management */
        public static AllianceContainer GetAllianceContainer(long allianceUid)
        {
            // Null when there is no current session; otherwise whatever the alliance cache returns
            // for allianceUid.
            GameSession gameSession = GameSession.GetCurrentSession();
            return gameSession != null ? gameSession.GetAllianceSystemCache().GetContainer(allianceUid) : null;
        }

        /// <summary>
        /// When no container is available neither callback runs. A container whose alliance is not
        /// loaded yet goes to notAvailableFunc; otherwise hasAllianceFunc receives the loaded
        /// alliance. Both delegates are invoked directly, so whichever one is reached must be
        /// non-null.
        /// </summary>
        public static void RequestAlliance(long allianceUid, AllianceNotReadyDelegate notAvailableFunc, HasAllianceDelegate hasAllianceFunc)
        {
            AllianceContainer allianceContainer = GetAllianceContainer(allianceUid);
            if (allianceContainer == null)
            {
                return;
            }
            Alliance alliance = allianceContainer.LookupAlliance();
            if (alliance == null)
            {
                notAvailableFunc.Invoke(allianceContainer);
                return;
            }
            hasAllianceFunc.Invoke(alliance);
        }

        /// <summary>
        /// Same three-way outcome as RequestAlliance, decided by whether the container's member
        /// list is loaded.
        /// </summary>
        public static void RequestAllianceMembers(long allianceUid, AllianceNotReadyDelegate notAvaliableFunc, HasMembersDelegate hasMembersDelegate)
        {
            AllianceContainer allianceContainer = GetAllianceContainer(allianceUid);
            if (allianceContainer == null)
            {
                return;
            }
            var members = allianceContainer.LookupMembers();
            if (members == null)
            {
                notAvaliableFunc.Invoke(allianceContainer);
                return;
            }
            hasMembersDelegate.Invoke(members);
        }

        public delegate void AllianceNotReadyDelegate(AllianceContainer container);

        public delegate void HasAllianceDelegate(Alliance alliance);

        public delegate void HasMembersDelegate(List<Player> members);

        public static Player SearchMember(long allianceUID, Predicate<Player> searchPredicate, MemberLocatedDelegate locatedFunc)
        {
            return SearchMember(allianceUID, searchPredicate, locatedFunc, null);
        }

        /// <summary>
        /// Returns the matching member at once when the member list is already loaded. Otherwise it
        /// returns null and the callbacks fire later, when the container raises MembersRetrieved.
        /// </summary>
        public static Player SearchMember(long allianceUID, Predicate<Player> searchPredicate, MemberLocatedDelegate locatedFunc,
                                          Action notLocatedFunc)
        {
            AllianceContainer allianceContainer = GetAllianceContainer(allianceUID);
            MemberSearch memberSearch = new MemberSearch(allianceContainer, searchPredicate, locatedFunc, notLocatedFunc);

            return memberSearch.Execute();
        }

        public delegate void MemberLocatedDelegate(Player member);

        /// <summary>
        /// Keeps the search inputs so the MembersRetrieved handler can run the same search after an
        /// asynchronous load and then detach itself.
        /// </summary>
        internal class MemberSearch
        {
            public AllianceContainer allianceContainer;

            public Predicate<Player> searchPredicate;

            public MemberLocatedDelegate locatedFunc;

            public Action notLocatedFunc;

            public MemberSearch(AllianceContainer allianceContainer, Predicate<Player> searchPredicate, MemberLocatedDelegate locatedFunc,
                                Action notLocatedFunc)
            {
                this.allianceContainer = allianceContainer;
                this.searchPredicate = searchPredicate;
                this.locatedFunc = locatedFunc;
                this.notLocatedFunc = notLocatedFunc;
            }

            public Player Execute()
            {
                List<Player> members = allianceContainer.LookupMembers();
                if (members != null)
                {
                    return FindMember(members);
                }

                // Removing the handler before adding it keeps a single subscription for this
                // search object, even if Execute is called again before the members arrive.
                allianceContainer.MembersRetrieved -= OnMembersRetrieved;
                allianceContainer.MembersRetrieved += OnMembersRetrieved;

                return null;
            }

            private Player FindMember(List<Player> members)
            {
                // List.Find returns null when nothing matches. The else branch runs notLocatedFunc
                // both when no member matches and when one matches but locatedFunc is null.
                var result = members.Find(searchPredicate);
                if (result != null && locatedFunc != null)
                {
                    locatedFunc.Invoke(result);
                }
                else if (notLocatedFunc != null)
                {
                    notLocatedFunc.Invoke();
                }

                return result;
            }

            private void OnMembersRetrieved(object sender, EventArgs e)
            {
                // The member list is taken from the event sender, not from the event args.
                var results = sender as List<Player>;
                FindMember(results);
                // Unsubscribing after the search makes this a one-shot handler, so a later
                // MembersRetrieved does not repeat the callbacks.
                allianceContainer.MembersRetrieved -= OnMembersRetrieved;
            }
        }
    }
}
