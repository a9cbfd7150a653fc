/*
 * Turns a RealmMold received from the server into a Realm, a GameData object that copies the
 * mold's fields into properties. It converts the population and age codes into enums and keeps the
 * list of realms this realm allows relocation to. The explicit cast maps a null mold to null, so
 * callers can convert without checking first. Instance helpers answer whether a target realm uid
 * is in the relocate list and whether the current player lives in this realm. A static helper
 * reads the cross-realm level limit from the session's server config.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Config.Server;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using UnityEngine;

namespace MeltaTro.Data {
    public class Realm : GameData, INameable {

        /// <summary>
        /// Filled from the mold's relocate_allowed array by the mold constructor and searched by
        /// CanRelocateTo.
        /// </summary>
        public List<RelocateRealm> relocateAllowed;

        public Realm(string type, string subtype) : base(type, subtype) {
            this.relocateAllowed = new List<RelocateRealm>(1);
        }

        public Realm(RealmMold mold) : this(mold.type, mold.subtype) {
            this.Name = mold.name;
            this.UniqueId = mold.uid;
            this.Size = mold.size;
            this.Channel = mold.channel;
            this.TerritoryId = mold.territory;
            this.Shutdown = mold.shutdown;
            this.ShutdownTime = mold.shutdown_ts;
            this.SpawnLocked = mold.spawn_locked;
            this.LocationsLocked = mold.lock_locations;
            this.PvPChallenges = mold.pvp_challenges;

            // A negative code leaves Population at its enum default instead of casting it, and Age
            // below is handled the same way.
            if (mold._population >= 0) {
                this.Population = (RealmPopulation) mold._population;
            }

            if (mold._age >= 0) {
                this.Age = (RealmAge) mold._age;
            }

            this.TopAllianceMold = mold._top_alliance;
            this.TopPlayerMold = mold._top_player;
            this.LeaderMold = mold._leader;
            
            CopyArrayToList<RelocateRealmMold, RelocateRealm>(mold.relocate_allowed, this.relocateAllowed);
        }

        public string Name { get; set; }

        public long UniqueId { get; set; }

        public long Channel { get; set; }

        public int Size { get; set; }

        public long TerritoryId { get; set; }

        public bool Shutdown { get; set; }

        public long ShutdownTime { get; set; }

        public bool SpawnLocked { get; set; }

        public bool LocationsLocked { get; set; }

        public bool PvPChallenges { get; set; }

        public RealmPopulation Population { get; set; }

        public RealmAge Age { get; set; }

        public AllianceMold TopAllianceMold { get; set; }

        public PlayerMold TopPlayerMold { get; set; }

        public PlayerMold LeaderMold { get; set; }
        
        public static explicit operator Realm(RealmMold mold) {
            if (mold == null) {
                return null;
            }
            
            return new Realm(mold);
        }

        /// <summary>
        /// Linear scan matching each entry's Realm against the given uid; an empty list means
        /// relocation is allowed nowhere.
        /// </summary>
        public bool CanRelocateTo(long realmUid) {
            for (int i = 0; i < this.relocateAllowed.Count; i++) {
                RelocateRealm rr = this.relocateAllowed[i];
                if (rr.Realm == realmUid) {
                    return true;
                }
            }
            return false;
        }

        public bool IsPlayerRealm() {
            Player player = Player.GetCurrentPlayer();
            // False when there is no current player or the player's realm reference carries no
            // uid, so an unset id is never compared.
            return (player != null && player.realmUID.HasUniqueId() && player.realmUID.GetUniqueId() == UniqueId);
        }
        
        public string GetName() {
            return this.Name;
        }
        
        public static int GetMaxCrossRealmLevel() {
            ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
            // Falls back to 5 when no server config is loaded, and passes 5 as the default to
            // GetInteger otherwise.
            if (serverConfig != null) {
                return serverConfig.GetInteger("cross_realm_level", 5);
            }
            
            return 5;
        }
    }
}
