/*
 * Groups challenges into past, active and future arrays of ChallengeMold, each parsed the same way
 * through ParseBaseObjectArray. The tag "_challenges" goes to the base constructor. DoClone shares
 * all three arrays with the source, and CloneNew returns an empty instance.
 */
using UnityEngine;
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class PlayerChallengesMold : JsonGameMold
    {
        public ChallengeMold[] past;
        public ChallengeMold[] active;
        public ChallengeMold[] future;

        public PlayerChallengesMold()
            : base("_challenges")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new PlayerChallengesMold();
        }

        protected override object DoClone()
        {
            return new PlayerChallengesMold()
            {
                past = this.past,
                active = this.active,
                future = this.future,
            }
            ;
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                // Each key fills only its own array, so a challenge lands in whichever list the
                // JSON puts it in. Nothing here moves entries between the lists.
                case "past":
                    past = value.ParseBaseObjectArray<ChallengeMold>(moldManager, isMold);
                    break;

                case "active":
                    active = value.ParseBaseObjectArray<ChallengeMold>(moldManager, isMold);
                    break;

                case "future":
                    future = value.ParseBaseObjectArray<ChallengeMold>(moldManager, isMold);
                    break;

                default:
                    break;
            }
            ;
        }

    }
}
