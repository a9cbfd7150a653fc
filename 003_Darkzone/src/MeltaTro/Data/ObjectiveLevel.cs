/*
 * One level of an objective: its requirements, reward and power, built from an ObjectiveLevelMold.
 * It serves the ILevel accessors and runs two checks over the requirement list: whether all of
 * them are met for the current player and home city, and whether any is a counter requirement.
 */
using BelsaNex.ClientUnity.Data;
using System.Collections.Generic;


namespace MeltaTro.Data
{
    public class ObjectiveLevel : GameData, ILevel
    {
        public List<Requirement> requirements;

        #region Constructors

        public ObjectiveLevel( ObjectiveLevelMold mold, string type, string subtype ) : base( type, subtype )
        {
            // Only sizes the list from the mold's requirements array; the mold-only constructor
            // that chains here does the copying.
            this.requirements = new List<Requirement>( mold.requirements.GetSafeArrayDimension( 0 ) );
        }

        public ObjectiveLevel( ObjectiveLevelMold mold ) : this( mold, mold.type, mold.subtype )
        {
            CopyArrayToList<RequirementMold, Requirement>( mold.requirements, this.requirements );
            this.Reward = (Reward) mold.reward;
            this.Power = mold.power;
        }

        public static explicit operator ObjectiveLevel( ObjectiveLevelMold mold )
        {
            if( mold == null )
            {
                return null;
            }
            return new ObjectiveLevel( mold );
        }

        #endregion

        #region ILevel Interface

        public Reward Reward { get; set; }
        public long Power { get; set; }

        public long GetPowerGain()
        {
            return this.Power;
        }

        public Reward GetLevelReward()
        {
            return this.Reward;
        }

        /// <summary>
        /// Objective levels carry no stats, so ILevel callers get null here.
        /// </summary>
        public List<Stat> GetStats()
        {
            return null;
        }

        #endregion

        #region Other Methods

        /// <summary>
        /// Reads the current player on each call; with no player, null is passed for both player
        /// and city to every requirement. An empty requirement list counts as complete.
        /// </summary>
        public bool IsComplete()
        {
            Player player = Player.GetCurrentPlayer();
            City playerCity = player != null ? player.GetHome() : null;

            // Loop over each objective requirement
            for( int i = 0; i < this.requirements.Count; i++ )
            {
                Requirement requirement = this.requirements[i];
                // if requirement that doesn't check out, return false
                if( !requirement.CheckRequirementMet( player, playerCity ) )
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// True at the first requirement whose subtype is the literal counter, the same literal the
        /// event listener matches on.
        /// </summary>
        public bool HasCounter()
        {
            for( int i = 0; i < this.requirements.Count; i++ )
            {
                var requirement = this.requirements[i];
                if( requirement.Subtype.Equals( "counter" ) )
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
