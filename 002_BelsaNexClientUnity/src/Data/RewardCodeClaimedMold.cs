/*
 * Records a player id and a claim timestamp, both read as longs with GetLong from their JSON keys.
 * DoClone copies the pair into a new instance, and CloneNew returns a blank one.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class RewardCodeClaimedMold : JsonGameMold
    {
        public long player;
        public long claimed_ts;

        public RewardCodeClaimedMold() : base("reward_code_claimed") { }

        public override JsonGameMold CloneNew()
        {
            return new RewardCodeClaimedMold();
        }

        protected override object DoClone()
        {
            return new RewardCodeClaimedMold
            {
                player = player,
                claimed_ts = claimed_ts
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            // Keys other than player and claimed_ts fall out of the switch and change nothing.
            switch (key)
            {
                case "player":
                    player = value.GetLong();
                    return;

                case "claimed_ts":
                    claimed_ts = value.GetLong();
                    return;
            }
        }
    }
}
