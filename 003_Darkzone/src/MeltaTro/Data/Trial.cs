/*
 * Turns a TrialMold into named game data carrying claim state, progress toward a maximum, source,
 * a reset flag and a Reward; GetName serves INameable by returning Name.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace MeltaTro.Data
{
    public class Trial : GameData, INameable
    {
        public Trial(string type, string subtype) : base(type, subtype)
        {

        }

        public Trial(TrialMold mold) : this(mold.type, mold.subtype)
        {
            Name = mold.name;
            Claimed = mold.claimed;
            Progress = mold.progress;
            MaxProgress = mold.max_progress;
            Source = mold.source;
            ResetProgress = mold.reset_progress;
            // Converts mold.reward through the Reward explicit conversion instead of storing the
            // mold's own object.
            Reward = (Reward) mold.reward;
        }

        public string Name { get; set; }
        public bool Claimed { get; set; }
        public int Progress { get; set; }
        public int MaxProgress { get; set; }
        public int Source { get; set; }
        public bool ResetProgress { get; set; }
        public Reward Reward { get; set; }

        public static explicit operator Trial(TrialMold mold)
        {
            return mold == null ? null : new Trial(mold);
        }

        /// <summary>
        /// Returns Name unchanged, so a Trial made with the type/subtype constructor yields null.
        /// </summary>
        public string GetName()
        {
            return Name;
        }
    }
}
