/*
 * Holds one reward code read from JSON: its uid, the code string, a use limit, an expiry
 * timestamp, the reward it grants and the list of claims made against it. OnParseKey is given one
 * key and value at a time, and each recognised key fills one field. The nested reward and claim
 * entries are parsed through the mold manager.
 */
using BelsaNex.ClientFramework;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
    public class RewardCodeMold : JsonGameMold {
        public long uid;
        public string code;
        public int limit;
        public long expire_ts;
        public RewardMold reward;
        public RewardCodeClaimedMold[] claimed_by;

        public RewardCodeMold() : base("reward_code") {

        }

        public override JsonGameMold CloneNew() {
            return new RewardCodeMold();
        }

        /// <summary>
        /// Shallow copy: the reward object and the claimed_by array stay the same instances as in
        /// the original, so changing them through either mold shows in both.
        /// </summary>
        protected override object DoClone() {
            return new RewardCodeMold {
                uid = uid,
                code = code,
                limit = limit,
                expire_ts = expire_ts,
                reward = reward,
                claimed_by = claimed_by
            };
        }

        /// <summary>
        /// Keys not named in the switch are ignored, so a field whose key is absent keeps its
        /// default of 0 or null.
        /// </summary>
        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
            switch(key) {
                case "uid":
                    uid = value.GetLong();
                    break;

                case "code":
                    code = (string) value;
                    break;

                case "limit":
                    limit = (int) value;
                    break;

                case "expire_ts":
                    expire_ts = value.GetLong(false);
                    break;

                case "reward":
                    reward = value.ParseBaseObject<RewardMold>(moldManager, isMold);
                    break;

                case "claimed_by":
                    claimed_by = value.ParseBaseObjectArray<RewardCodeClaimedMold>(moldManager, isMold);
                    break;
            }
        }
    }
}
