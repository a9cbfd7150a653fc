/*
 * Represents one level of an objective built from a server mold, with its requirements, reward and
 * power gain exposed through the ILevel methods. IsComplete checks every requirement against the
 * current player and home city. HasCounter reports whether any requirement has the "counter"
 * subtype. Only the mold-only constructor fills the requirement list.
 */
using System.Collections.Generic;
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.Data
{
    public class ObjectiveLevel : BelsaNex.ClientUnity.Data.GameData, ILevel
    {
        /// <summary>
        /// Only sets the list's capacity from the mold's first array dimension. The list stays
        /// empty until the constructor below copies the entries in.
        /// </summary>
        public ObjectiveLevel(ObjectiveLevelMold mold, string type, string subtype) : base(type, subtype)
        {

            // the requirement list
            requirements = new List<Requirement>(mold.requirements.GetSafeArrayDimension(0));

        }
        public ObjectiveLevel(ObjectiveLevelMold mold)
            : this(mold, mold.type, mold.subtype)
        {
            CopyArrayToList(mold.requirements, requirements);
            Reward = (Reward)mold.reward;
            Power = mold.power;
        }

        public List<Requirement> requirements;
        public Reward Reward { get; set; }

        public long Power
        {
            get; set;
        }

        public long GetPowerGain()
        {
            return Power;
        }
        public Reward GetLevelReward()
        {
            return Reward;
        }

        /// <summary>
        /// This level type has no stats and returns null, so callers of GetStats must handle null.
        /// </summary>
        public List<Stat> GetStats()
        {
            return null;
        }

        public bool IsComplete()
        {
            // With no current player, both player and home are null, and each requirement is
            // checked with those nulls.
            Player player = Player.GetCurrentPlayer();
            City home = player != null ? player.GetHome() : null;
            
            // Stops at the first unmet requirement; an empty list counts as complete.
            for(int i =0; i <requirements.Count; i++)
            {
                Requirement requirement = requirements[i];
                if (!requirement.CheckRequirementMet(player, home) )
                {
                    return false;
                }
            }

            return true;
        }

        public bool HasCounter()
        {
            for (int i = 0; i < requirements.Count; i++)
            {
                Requirement requirement = requirements[i];
                // Exact, case-sensitive match on the subtype string.
                if (requirement.Subtype.Equals("counter"))
                {
                    return true;
                }
            }

            return false;
        }
    }
	
}
