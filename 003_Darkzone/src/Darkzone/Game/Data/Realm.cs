/*
 * Describes one realm loaded from a server mold: identity, channel, size, territory, lock and
 * shutdown flags, population and age enums, the top alliance and player molds, and a
 * relocateAllowed list of realm uids. The parameterless CanRelocateTo decides for the current
 * player. It rejects a shut-down realm, lets a holder of the newbie relocate item through while
 * their headquarters is below the cross-realm level, and otherwise asks the player's own cached
 * realm whether its relocateAllowed list names this realm. IsClosedRegion is the negation of that
 * answer.
 */
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace Darkzone.Game.Data
{
    public class Realm : GameData, INameable
    {
        public string Name { get; set; }
		public long UniqueId { get; set; }
		public long Channel { get; set; }
        public int Size { get; set; }
        public long TerritoryId { get; set; }
        public bool Shutdown { get; set; }
        public bool SpawnLocked { get; set; }
        public bool StaticLocked { get; set; }
        public bool PvPChallenges { get; set; }
        public RealmPopulation Population { get; set; }
        public RealmAge Age { get; set; }
        public Json.AllianceMold TopAllianceMold { get; set; }
        public Json.PlayerMold TopPlayerMold { get; set; }

        public List<RelocateRealm> relocateAllowed;

        public Realm(string type, string subtype) : base(type, subtype)
        {
			// The list is allocated here, so the mold copy and the uid scan in CanRelocateTo(long)
			// never see null.
			this.relocateAllowed = new List<RelocateRealm>(1);
        }

        public Realm(Json.RealmMold mold) : this(mold.type, mold.subtype)
        {
            this.Name = mold.name;
            this.UniqueId = mold.uid;
            this.Size = mold.size;
			this.Channel = mold.channel;
            this.TerritoryId = mold.territory;
            this.Shutdown = mold.shutdown;
            this.SpawnLocked = mold.spawn_locked;
            this.StaticLocked = mold.static_locked;
            this.PvPChallenges = mold.pvp_challenges;

            // A negative raw value leaves the enum at its default; for example, a _population of
            // -1 keeps Population unchanged.
            if (mold._population >= 0)
            {
                this.Population = (RealmPopulation)mold._population;
            }
            if (mold._age >= 0)
            {
                this.Age = (RealmAge)mold._age;
            }
            this.TopAllianceMold = mold._top_alliance;
            this.TopPlayerMold = mold._top_player;
            
            CopyArrayToList(mold.relocate_allowed, this.relocateAllowed);
        }

        public bool IsClosedRegion()
        {
            return !CanRelocateTo();
        }

        /**
         * Determines if a new player can relocate to this realm.
         */
        public bool CanRelocateTo()
        {
            var player = Player.GetCurrentPlayer();
            // Without a current player or a realm uid for that player, relocation is refused.
            if (player == null || !player.realmUID.HasUniqueId())
                return false;

            // Cannot relocate when the realm is shutdown
            if (Shutdown)
                return false;

            // Players that have the city relocate code can relocate to any realm on the newbie server
            if (player.Inventory.HasItem("city_relocate_newbie"))
            {
                // With the newbie item, the result is true when there is no headquarters or its
                // level is below the limit; with the default limit of 5, level 4 returns true and
                // level 5 falls through to the normal check.
                var hq = player.GetHome().GetStructureByBuildingType(StructureType.Headquarters);
                if (hq == null || hq.Level < GetMaxCrossRealmLevel())
                    return true;
            }

            RealmController realmController = RealmController.Get();
            if (realmController == null)
                return false;
                

            // The player's current realm is taken from the controller's cache; if that realm is
            // not loaded, the result is false.
            RealmCache realmCache = realmController.GetRealmCache(player.realmUID.GetUniqueId());
            if (realmCache.Realm == null)
                return false;

            // Calls the overload on the player's realm with this realm's uid, so it is the
            // player's realm's relocateAllowed list that must contain this realm.
            return realmCache.Realm.CanRelocateTo(UniqueId);
        }

        /**
         * Determines if players can relocate to this realm from the given realm.
         */
        public bool CanRelocateTo(long realmUid)
        {
            // Linear scan of relocateAllowed; an empty list gives false.
            for (int i = 0; i < this.relocateAllowed.Count; i++)
            {
                var relocate = this.relocateAllowed[i];
                if (relocate.Realm == realmUid)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsPlayerRealm()
        {
            Player player = Player.GetCurrentPlayer();
            return player != null && player.realmUID.HasUniqueId() && player.realmUID.GetUniqueId() == UniqueId;
        }

        public string GetName()
        {
            return Name;
        }

        public static int GetMaxCrossRealmLevel()
        {
            ServerConfig config = GameSession.GetCurrentServerConfig();
            // 5 is used when there is no server config, and it is also the fallback value passed
            // to GetInteger for the key.
            return config != null ? config.GetInteger("cross_realm_level", 5) : 5;
        }
    }
}
