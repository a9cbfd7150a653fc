/*
 * Groups a player's challenges into past, active and future lists converted from the matching mold
 * arrays, and answers lookups across them by unique id. Each list is created with the capacity
 * that GetSafeArrayDimension reports for its array, then filled by CopyArrayToList. There is no
 * (type, subtype) constructor, so the lists are created only through the mold constructor.
 */
using System.Collections.Generic;
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data;
using UnityEngine;

namespace MeltaTro.Data
{
    public class PlayerChallenges : GameData
    {
        public List<Challenge> pastChallenges;
        public List<Challenge> activeChallenges;
        public List<Challenge> futureChallenges;
        
        public PlayerChallenges( PlayerChallengesMold mold ) : base( mold.type, mold.subtype )
        {
            pastChallenges = new List<Challenge>( mold.past.GetSafeArrayDimension( 0 )  );
            activeChallenges = new List<Challenge>( mold.active.GetSafeArrayDimension( 0 ) );
            futureChallenges = new List<Challenge>( mold.future.GetSafeArrayDimension( 0 ) );
            
            CopyArrayToList<ChallengeMold, Challenge>( mold.past, pastChallenges );
            CopyArrayToList<ChallengeMold, Challenge>( mold.active, activeChallenges );
            CopyArrayToList<ChallengeMold, Challenge>( mold.future, futureChallenges );
        }

        public static explicit operator PlayerChallenges (PlayerChallengesMold mold)
        {
            if ( mold == null )
            {
                return null;
            }

            return new PlayerChallenges( mold );
        }
        
        // Find a challenge by its unique id
        public Challenge GetChallenge( long challengeUid )
        {
            // Searches future, then active, then past. If the same uid sits in more than one list,
            // the first list in that order wins. Null means no list holds the uid.
            for ( int i = 0; i < futureChallenges.Count; ++i )
            {
                Challenge challenge = futureChallenges[i];
                if ( challenge.UniqueId == challengeUid )
                {
                    return challenge;
                }
            }
        
            for ( int i = 0; i < activeChallenges.Count; ++i )
            {
                Challenge challenge = activeChallenges[i];
                if ( challenge.UniqueId == challengeUid )
                {
                    return challenge;
                }
            }
        
            for ( int i = 0; i < pastChallenges.Count; ++i )
            {
                Challenge challenge = pastChallenges[i];
                if ( challenge.UniqueId == challengeUid )
                {
                    return challenge;
                }
            }
            return null;
        }
        
        // Check if Challenge should show up as an active challenge or as new challenge (future).
        public bool IsActiveChallenge( long challengeUid )
        {
            foreach ( Challenge challenge in activeChallenges )
            {
                // Membership alone is not enough: an active-list entry whose IsActive() is false
                // gives false, as does a uid found only in the past or future lists.
                if ( challenge.UniqueId == challengeUid && challenge.IsActive() )
                {
                    return true;
                }
            }
            return false;
        }
    }
}
