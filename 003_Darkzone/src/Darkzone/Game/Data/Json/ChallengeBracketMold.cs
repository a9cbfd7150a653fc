/*
 * Describes a challenge bracket as a core-level range plus its tiers. It is parsed from JSON key
 * by key and turned into a ChallengeBracket through the explicit cast that Convert calls.
 */
namespace Darkzone.Game.Data.Json
{
    using BelsaNex.ClientUnity.Data;
    using LitJson;

    public class ChallengeBracketMold : JsonGameMold
    {
        #region variables

        public int min_core_level;
        public int max_core_level;
        public ChallengeTierMold[] tiers;

        #endregion


        public ChallengeBracketMold() : base("challenge_bracket")
        {

        }

        public override JsonGameMold CloneNew()
        {
            return new ChallengeBracketMold();
        }

        protected override object DoClone()
        {
            // tiers is copied by reference, so the clone shares the original's array of tier
            // molds.
            return new ChallengeBracketMold
                {
                    min_core_level = min_core_level,
                    max_core_level = max_core_level,
                    tiers = tiers
                };
        }

        public override GameData Convert()
        {
            return (ChallengeBracket) this;
        }

        public static explicit operator ChallengeBracket(ChallengeBracketMold mold)
        {
            // A null mold yields a null ChallengeBracket. Convert always passes this, so it always
            // receives a new instance.
            return mold == null ? null : new ChallengeBracket(mold);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch (key)
            {
                case "min_core_level":
                    min_core_level = (int) value;
                    break;
                case "max_core_level":
                    max_core_level = (int) value;
                    break;
                case "tiers":
                    // The current tiers field and this bracket's isMold flag are both handed to
                    // ParseBaseObjectArray.
                    tiers = value.ParseBaseObjectArray(tiers, isMold);
                    break;
            }
        }
    }
}
