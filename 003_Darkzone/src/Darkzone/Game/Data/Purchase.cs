/*
 * Maps a PurchaseMold onto a Purchase: type and subtype go to the GameData base, and the other
 * mold fields are copied into properties.
 */
using Darkzone.Game.Data.Json;
using BelsaNex.ClientUnity.Data;

namespace Darkzone.Game.Data
{

    public class Purchase : GameData
    {
        public Purchase(string type, string subtype) : base(type, subtype) { }
        public Purchase(PurchaseMold mold) : this(mold.type, mold.subtype)
        {
            Name = mold.name;
            // The mold's reward is converted to Reward with an explicit cast rather than assigned
            // directly.
            Reward = (Reward)mold.reward;
            RequireUnlock = mold.require_unlock;
            Tier = mold.tier;
            Style = mold.style;
            ExtraValue = mold.extra_value;
        }

        public string Name { get; set; }
        public Reward Reward { get; set; }
        public bool RequireUnlock { get; set; }
        public int Tier { get; set; }
        public int Style { get; set; }
        public int ExtraValue { get; set; }
    }
}
