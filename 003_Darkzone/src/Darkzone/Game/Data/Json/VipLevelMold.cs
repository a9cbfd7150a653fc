/*
 * Holds one VIP level read from JSON: the points required, a number of instant-finish seconds, a
 * reward, an array of stats, and an array of MissionCategoryMold under mission_generate.
 * OnParseKey parses the nested reward with ParseBaseObject and the two arrays with the overload
 * that also receives the current array. DoClone copies all five fields, and Convert returns a
 * VipLevel through the explicit cast.
 */
using BelsaNex.ClientUnity.Data;
using LitJson;

namespace Darkzone.Game.Data.Json
{
    public class VipLevelMold : JsonGameMold
    {
        public long points_required;
        public int instant_finish_seconds;
        public RewardMold reward;
        public StatMold[] stats;

        /// <summary>
        /// Parsed as MissionCategoryMold objects from the mission_generate key, using the same
        /// overload as stats.
        /// </summary>
        public MissionCategoryMold[] mission_generate;

        public VipLevelMold() : base("vip_level")
        {
            
        }

        public override GameData Convert()
        {
            return (VipLevel)this;
        }

        public static explicit operator VipLevel(VipLevelMold level)
        {
            return new VipLevel(level);
        }

        public override JsonGameMold CloneNew()
        {
            return new VipLevelMold();
        }

        protected override object DoClone()
        {
            var clone = new VipLevelMold();
            clone.points_required = points_required;
            clone.instant_finish_seconds = instant_finish_seconds;
            // reward, stats and mission_generate are shared by reference with the clone.
            clone.reward = reward;
            clone.stats = stats;
            clone.mission_generate = mission_generate;

            return clone;
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch(key)
            {
                case "points_required":
                    points_required = value.GetLong();
                    break;
                case "instant_finish_seconds":
                    instant_finish_seconds = (int)value;
                    break;
                case "reward":
                    reward = value.ParseBaseObject<RewardMold>(isMold);
                    break;
                case "stats":
                    stats = value.ParseBaseObjectArray<StatMold>(stats, isMold);
                    break;
                case "mission_generate":
                    mission_generate = value.ParseBaseObjectArray<MissionCategoryMold>(mission_generate, isMold);
                    break;
            }
        }
    }
}
