/*
 * Pairs a uid with a nested RewardMold, which is parsed through ParseBaseObject; other keys are
 * skipped. DoClone copies the uid and shares the same RewardMold reference. CloneNew returns an
 * instance with no values set.
 */
using UnityEngine;
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class NewsRewardMold : JsonGameMold
    {
        public long uid;
        /// <summary>
        /// Stays null if the JSON has no "reward" key.
        /// </summary>
        public RewardMold reward;

        public NewsRewardMold()
            : base("news_reward")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new NewsRewardMold();
        }

        protected override object DoClone()
        {
            return new NewsRewardMold()
            {
                uid = this.uid,
                reward = this.reward,
            }
            ;
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "uid":
                    uid = value.GetLong();
                    break;

                case "reward":
                    reward = value.ParseBaseObject<RewardMold>(moldManager, isMold);
                    break;

                default:
                    break;
            }
            ;
        }

    }
}
