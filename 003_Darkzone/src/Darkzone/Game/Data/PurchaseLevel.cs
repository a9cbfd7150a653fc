/*
 * Builds a PurchaseLevel from its mold, passing type and subtype to GameData and keeping the
 * reward plus the required XP.
 */
using BelsaNex.ClientUnity.Data;
using Darkzone.Game.Data.Json;

namespace Darkzone.Game.Data
{
    public class PurchaseLevel : GameData
    {
        public PurchaseLevel(string type, string subtype) : base(type, subtype) { }
        public PurchaseLevel(PurchaseLevelMold mold) : this(mold.type, mold.subtype)
        {
            Reward = (Reward)mold.reward;
            XpRequired = mold.xp_required;
        }

        public Reward Reward { get; set; }
        public long XpRequired { get; set; }
    }
}
