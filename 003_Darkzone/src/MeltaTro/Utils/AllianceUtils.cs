/*
 * Alliance helpers for the client. They pick the friend, pact or enemy color for a player or a
 * tag. They find the Secure marches interacting inside a 5 by 5 tile window around a mothership
 * and count them per alliance tag. They also read a mothership's lock state, decide whether an
 * invite may be sent, and read alliance settings from the server config with built-in defaults.
 * Alliance data comes through the current session's alliance cache; when members are not loaded
 * yet, results arrive through callbacks, and MemberSearch waits on the container's
 * MembersRetrieved event to finish a search later.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Time;
using MeltaTro.Data;
using UnityEngine;

// ReSharper disable ConvertPropertyToExpressionBody
// ReSharper disable InconsistentNaming
// ReSharper disable RedundantNameQualifier

namespace MeltaTro.Utils {
    public static class AllianceUtils
    {
        /// <summary>
        /// Resolves the target's tag and hands it to the tag overload. A target without an alliance
        /// is an enemy at once. The tag from NetworkAlliance wins, and AllianceTag is used only
        /// when that tag is null or empty.
        /// </summary>
        public static Color AllianceColor(Player currentPlayer, Player targetPlayer)
        {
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

		/// <summary>
		/// Checks run in this order, and each gives the enemy color: a null current player
		/// (logged), a current player without an alliance, then an empty target tag. Every tag
		/// comparison here uses string.Equals, so it is exact and case sensitive.
		/// </summary>
		public static Color AllianceColor(Player currentPlayer, string targetAllianceTag)
		{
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

			// Logged as an error but still answered from the stored AllianceTag: an equal tag
			// gives friendly, anything else enemy. Pacts can't be seen on this path, since
			// napAlliances lives on NetworkAlliance.
			if (currentPlayer.NetworkAlliance == null)
			{
				LogUtils.LogError("Supplied currentPlayer has no NetworkAlliance");
				if (string.IsNullOrEmpty(currentPlayer.AllianceTag))
				{
					return TextUtils.enemyColor;
				}

				return targetAllianceTag.Equals(currentPlayer.AllianceTag) ? TextUtils.friendlyColor : TextUtils.enemyColor;
			}

			// Pact tags are tested before the own tag, so a tag listed in napAlliances returns the
			// pact color first. Entries with a null Tag are skipped.
			foreach (NapAlliance napAlliance in currentPlayer.NetworkAlliance.napAlliances)
			{
				if (napAlliance.Tag != null && napAlliance.Tag.Equals(targetAllianceTag))
				{
					return TextUtils.pactColor;
				}
			}

			return targetAllianceTag.Equals(currentPlayer.NetworkAlliance.Tag) ? TextUtils.friendlyColor : TextUtils.enemyColor;
		}

		/// <summary>
		/// Uses the same check order as AllianceColor(Player, string) but returns hex strings, and
		/// it does not test currentPlayer.HasAlliance(), so a player with only an AllianceTag can
		/// still get the friendly hex.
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
				if (string.IsNullOrEmpty(currentPlayer.AllianceTag))
				{
					return TextUtils.enemyHex;
				}

				return targetAllianceTag.Equals(currentPlayer.AllianceTag) ? TextUtils.friendlyHex : TextUtils.enemyHex;
			}

			foreach (NapAlliance napAlliance in currentPlayer.NetworkAlliance.napAlliances)
			{
				if (napAlliance.Tag != null && napAlliance.Tag.Equals(targetAllianceTag))
				{
					return TextUtils.pactHex;
				}
			}

			return targetAllianceTag.Equals(currentPlayer.NetworkAlliance.Tag) ? TextUtils.friendlyHex : TextUtils.enemyHex;
		}

		/// <summary>
		/// Relies on GetAlignmentWith instead of comparing tags; any alignment other than Friendly
		/// or NonAggression gives the enemy hex.
		/// </summary>
		public static string AllianceColorHex(Player currentPlayer, Player otherPlayer)
		{
			PlayerAlignmentType playerAlignmentType = currentPlayer.GetAlignmentWith(otherPlayer);
			if (playerAlignmentType == PlayerAlignmentType.Friendly)
			{
				return TextUtils.friendlyHex;
			}
			else if (playerAlignmentType == PlayerAlignmentType.NonAggression)
			{
				return TextUtils.pactHex;
			}
			else
			{
				return TextUtils.enemyHex;
			}
		}

        /// <summary>
        /// Scans every march of the grid's players plus the current player. A march is kept when
        /// its owner is in the realm viewed on the world map, its stage is Interacting, its intent
        /// is Secure and its destination is inside the window. Example: a mothership at (10, 10)
        /// gives moveX 2, startX 8 and endX 13, so X values 8 to 12 pass, and Y works the same way.
        /// Start bounds are inclusive and end bounds are exclusive.
        /// </summary>
        public static List<WorldMapMarch> GetMotherShipContestingMarches(Location mothership, RealmGridData gridData)
        {
            // 1. get players in current realm
            int tilesOnSideX = 5;
            int tilesOnSideY = 5;

            int moveX = tilesOnSideX / 2;

            int startX = mothership.X - moveX;
            int startY = mothership.Y - moveX;

            int endX = startX + tilesOnSideX;
            int endY = startY + tilesOnSideY;

            List<Player> players = new List<Player>();
            players.AddRange(gridData.GetPlayers());

            List<WorldMapMarch> motherShipConstestingMarches = new List<WorldMapMarch>();

            // The current player is appended after the grid's players, so their own marches are
            // scanned too.
            players.Add(Player.GetCurrentPlayer());

            foreach (Player player in players)
            {
                foreach (March march in player.GetMarches())
                {
                    // The viewed realm is fetched again for each march; a march whose owner's
                    // realm uid differs is skipped before its position is tested.
                    WorldMapController worldMapController = WorldSelectionController.GetSelectionController().controller;
                    long currentWorldMapRealmUid = worldMapController.worldMapView.GetViewingRealm();

                    if (march.GetOwner().realmUID.GetUniqueId() != currentWorldMapRealmUid)
                    {
                        // only march with a matching world map realmUid
                        continue;
                    }

                    if (march.DestinationX >= startX && march.DestinationX < endX && march.DestinationY >= startY && march.DestinationY < endY && march.Stage == MarchStage.Interacting && march.Intent == MarchIntent.Secure)
                    {
                        motherShipConstestingMarches.Add(new WorldMapMarch(player, march));
                    }
                }
            }
            return motherShipConstestingMarches;
        }

        /// <summary>
        /// Counts the marches from the grid-based scan whose player's NetworkAlliance tag equals
        /// tag exactly, with case sensitivity.
        /// </summary>
        public static int GetNumMotherShipContestingMarches (Location mothership, RealmGridData gridData, string tag)
        {
            int marchCount = 0;
            foreach(WorldMapMarch march in GetMotherShipContestingMarches(mothership, gridData))
            {
                // A contesting player with no NetworkAlliance is not counted.
                if (march.player.NetworkAlliance != null && march.player.NetworkAlliance.Tag.Equals(tag)) marchCount++;
            }
            return marchCount;
        }

        /// <summary>
        /// Finds contesting marches without scanning players: it asks the march controller for the
        /// Interacting march at each of the 25 tiles in the same 5 by 5 window. A tile with no
        /// march, or with a march whose intent is not Secure, adds nothing, and each tile adds at
        /// most one march.
        /// </summary>
        public static List<WorldMapMarch> GetMotherShipContestingMarches(Location mothership)
        {
            int tilesOnSideX = 5;
            int tilesOnSideY = 5;

            int moveX = tilesOnSideX / 2;

            int startX = mothership.X - moveX;
            int startY = mothership.Y - moveX;

            int endX = startX + tilesOnSideX;
            int endY = startY + tilesOnSideY;

            WorldMapController worldMapController = WorldMapController.Get();

            List<WorldMapMarch> motherShipConstestingMarches = new List<WorldMapMarch>();

            for (int x = startX; x < endX; x++)
            {
                for (int y = startY; y < endY; y++)
                {
                    WorldMapMarch march = worldMapController.marchController.GetMarchByDestination(x, y, MarchStage.Interacting);
                    if (march == null || march.March.Intent != MarchIntent.Secure)
                    {
                        continue;
                    }
                    motherShipConstestingMarches.Add(march);
                }
            }
            return motherShipConstestingMarches;
        }

        /// <summary>
        /// Gives the same count as the grid overload, but over the per-tile lookup; a player
        /// lacking a NetworkAlliance adds nothing.
        /// </summary>
        public static int GetNumMotherShipContestingMarches(Location mothership, string tag)
        {
            int marchCount = 0;
            foreach (WorldMapMarch march in GetMotherShipContestingMarches(mothership))
            {
                if (march.player.NetworkAlliance != null && march.player.NetworkAlliance.Tag.Equals(tag)) marchCount++;
            }
            return marchCount;
        }

        /// <summary>
        /// Compares LockTime with server seconds: zero or negative means Contested, a LockTime
        /// still ahead means Secured, and one that is reached or past means Controlled. Example: at
        /// server time 5000, LockTime 6000 gives Secured and LockTime 5000 gives Controlled.
        /// </summary>
        public static MothershipStatusType GetMothershipState(Location location)
        {
            if (location.LockTime <= 0) return MothershipStatusType.Contested;

            if (location.LockTime > TimerManager.GetServerTimeSeconds())
            {
                return MothershipStatusType.Secured;
            }
            else
            {
                return MothershipStatusType.Controlled;
            }
        }

        /// <summary>
        /// True only for a mothership that is Controlled or Secured and whose first allianceControl
        /// entry names allianceUid; a Contested mothership always gives false. Index 0 is read
        /// without a length check, so a held mothership must carry at least one entry.
        /// </summary>
        public static bool IsMotherShipCapturedBy(this Location location, long allianceUid)
        {
            if (!location.IsMotherShip())
            {
                return false;
            }

            MothershipStatusType status = GetMothershipState(location);
            if (status != MothershipStatusType.Controlled && status != MothershipStatusType.Secured)
            {
                return false;
            }
            AllianceControl control = location.allianceControl[0];
            return control.Alliance == allianceUid;
        }

        /// <summary>
        /// Each check can refuse, in this order: no alliance, a banned alliance, pending invites at
        /// or above the limit, no invite permission, or a live invite already sent to the target.
        /// With the default limit of 50, the 50th pending invite blocks any more. An expired
        /// earlier invite to the same target does not block a new one.
        /// </summary>
        public static bool CanInvite(Player sourcePlayer, Player targetPlayer)
        {
            var alliance = sourcePlayer.NetworkAlliance;

            if (alliance == null) {
                return false;
            }

            if (alliance.Status == Data.AllianceStatus.Banned) {
                return false;
            }

            //alliance has too many pending invites
            if (alliance.invites.Count >= GetAllianceInviteLimit()) {
                return false;
            }

            if(!Alliance.CheckPermission(sourcePlayer, "invite")) {
                return false;
            }

            AllianceInvite preExistingInvite = alliance.GetInvite(targetPlayer);
            if (preExistingInvite != null && !preExistingInvite.IsExpired()) {
                //pre existing invite exists and it's not expired
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each setting getter reads the current server config and falls back to its built-in
        /// number or string when no config is loaded; the same value is passed as the lookup's
        /// default.
        /// </summary>
        public static int GetAllianceCreateCost()
        {
            var serverConfig = GameSession.GetCurrentServerConfig();

            return serverConfig == null ? 1000 : serverConfig.GetInteger("alliance_create_cost", 1000);
        }

        /// <summary>
        /// The value is in seconds, since IsExpired compares it with a difference of server-time
        /// seconds; the default of 259200 seconds is three days.
        /// </summary>
        public static int GetAllianceInviteTimeout()
        {
            var serverConfig = GameSession.GetCurrentServerConfig();

            return serverConfig == null ? 259200 : serverConfig.GetInteger("alliance_invite_timeout", 259200);
        }
        
        public static int GetAllianceDeclineTimeout()
        {
            var serverConfig = GameSession.GetCurrentServerConfig();

            return serverConfig == null ? 86400 : serverConfig.GetInteger("alliance_decline_timeout", 86400);
        }

        public static int GetAllianceInviteLimit()
        {
            var serverConfig = GameSession.GetCurrentServerConfig();

            return serverConfig == null ? 50 : serverConfig.GetInteger("invite_limit", 50);
        }

        public static string GetHelpCurrency()
        {
            var serverConfig = GameSession.GetCurrentServerConfig();

            return serverConfig == null ? "currency8" : serverConfig.GetString("help_currency", "currency8");
        }

        public static int GetHelpCurrencyQuantity()
        {
            var serverConfig = GameSession.GetCurrentServerConfig();

            return serverConfig == null ? 100 : serverConfig.GetInteger("help_quantity_quantity", 100);
        }

        public static int GetTitleLockTime()
        {
            var serverConfig = GameSession.GetCurrentServerConfig();

            return serverConfig == null ? 3600 : serverConfig.GetInteger("title_lock", 3600);
        }
        
        public static string GetMotherShipLeaderTitle()
        {
            var serverConfig = GameSession.GetCurrentServerConfig();

            return serverConfig == null ? "realm_leader" : serverConfig.GetString("mothership_leader_title", "realm_leader");
        }

        /// <summary>
        /// Returns null when no game session exists; otherwise the session's alliance cache
        /// supplies the container for the uid.
        /// </summary>
        public static AllianceContainer GetAllianceContainer(long allianceUid) {
            GameSession session = GameSession.GetCurrentSession();

            if (session == null)
                return null;
            
            return session.GetAllianceSystemCache().GetContainer(allianceUid);
        }

        /// <summary>
        /// Invokes at most one callback. hasAllianceFunc gets the alliance when the container
        /// already holds it, and notAvailableFunc gets the container when it does not. With no
        /// container, neither callback runs.
        /// </summary>
        public static void RequestAlliance(long allianceUid, AllianceNotReadyDelegate notAvailableFunc, HasAllianceDelegate hasAllianceFunc) {
            AllianceContainer allianceContainer = GetAllianceContainer(allianceUid);
            if (allianceContainer != null) {
                Alliance alliance = allianceContainer.LookupAlliance();
                if (alliance == null) {
                    notAvailableFunc(allianceContainer);
                    return;
                }
                hasAllianceFunc(alliance);
            }
        }

        /// <summary>
        /// Follows the same pattern as RequestAlliance for the member list: hasMembersDelegate runs
        /// when the list is loaded, notAvaliableFunc runs when it is not, and neither runs without
        /// a container.
        /// </summary>
        public static void RequestAllianceMembers(long allianceUid, AllianceNotReadyDelegate notAvaliableFunc, HasMembersDelegate hasMembersDelegate) {
            AllianceContainer allianceContainer = GetAllianceContainer(allianceUid);
            if (allianceContainer != null) {
                List<Player> members = allianceContainer.LookupMembers();
                if (members == null) {
                    notAvaliableFunc(allianceContainer);
                    return;
                }
                hasMembersDelegate(members);
                return;
            }
        }

        /// <summary>
        /// Searches without a not-found callback.
        /// </summary>
        public static Player SearchMember(long allianceUID, Predicate<Player> searchPredicate, MemberLocatedDelegate locatedFunc) {
            return SearchMember(allianceUID, searchPredicate, locatedFunc, null);
        }

        /// <summary>
        /// Returns the matching member at once when the container's member list is already loaded.
        /// Otherwise it returns null and reports the outcome through the callbacks once the members
        /// arrive. The container must exist, because Execute reads it without a null check.
        /// </summary>
        public static Player SearchMember(long allianceUID, Predicate<Player> searchPredicate, MemberLocatedDelegate locatedFunc, Action notLocatedFunc) {
            AllianceContainer allianceContainer = GetAllianceContainer(allianceUID);
            MemberSearch memberSearch = new MemberSearch(allianceContainer, searchPredicate, locatedFunc, notLocatedFunc);
            return memberSearch.Execute();
        }

        /// <summary>
        /// Holds one search's container, predicate and callbacks, so the search can be finished
        /// later from an event handler.
        /// </summary>
        internal class MemberSearch {
            public AllianceContainer allianceContainer;
            public Predicate<Player> searchPredicate;
            public MemberLocatedDelegate locatedFunc;
            public Action notLocatedFunc;

            public MemberSearch(AllianceContainer allianceContainer, Predicate<Player> searchPredicate, MemberLocatedDelegate locatedFunc, Action notLocatedFunc) {
                this.allianceContainer = allianceContainer;
                this.searchPredicate = searchPredicate;
                this.locatedFunc = locatedFunc;
                this.notLocatedFunc = notLocatedFunc;
            }

            public Player Execute() {
                List<Player> members = allianceContainer.LookupMembers();
                if (members != null) {
                    return FindMember(members);
                }
                // Detaching before attaching keeps this instance's handler on the event only once,
                // even if Execute runs again.
                allianceContainer.MembersRetrieved -= OnMembersRetrieved;
                allianceContainer.MembersRetrieved += OnMembersRetrieved;
                return null;
            }

            /// <summary>
            /// locatedFunc gets a found member; in every other case notLocatedFunc runs, if it is
            /// set. The result, possibly null, is returned for the synchronous path.
            /// </summary>
            private Player FindMember(List<Player> members) {
                Player member = members.Find(searchPredicate);
                if (member != null && locatedFunc != null) {
                    locatedFunc(member);
                }
                else if (notLocatedFunc != null) {
                    notLocatedFunc();
                }
                return member;
            }

            /// <summary>
            /// Reads the member list from the event sender. The handler detaches itself after
            /// searching, so it runs once, and its result reaches the caller only through the
            /// callbacks.
            /// </summary>
            private void OnMembersRetrieved(object sender, EventArgs e) {
                List<Player> members = sender as List<Player>;
                FindMember(members);
                allianceContainer.MembersRetrieved -= OnMembersRetrieved;
            }
        }

        /// <summary>
        /// Callback shapes: container not ready yet, alliance available, member list available, and
        /// matching member found.
        /// </summary>
        public delegate void AllianceNotReadyDelegate(AllianceContainer container);
        public delegate void HasAllianceDelegate(Alliance alliance);
        public delegate void HasMembersDelegate(List<Player> members);
        public delegate void MemberLocatedDelegate(Player member);
    }
}
