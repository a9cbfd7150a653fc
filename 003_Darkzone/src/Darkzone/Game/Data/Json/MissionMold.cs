/*
 * Holds one mission read from JSON: a name, a complete_ts timestamp, an integer duration, and
 * nested category, rarity and reward molds. OnParseKey parses each nested object with
 * ParseBaseObject and reads the rest directly. DoClone copies every field, Convert wraps the mold
 * in a Mission through the explicit cast, and GetName serves INameable.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace Darkzone.Game.Data.Json
{
    public class MissionMold : JsonGameMold, INameable
    {
        public string name;
        /// <summary>
        /// complete_ts and duration are separate values: complete_ts is read as a long through
        /// GetLong(false) and duration as an int cast, and neither is derived from the other here.
        /// </summary>
        public long complete_ts;
        /// <summary>
        /// category, rarity and reward are each parsed from a nested JSON object and are shared by
        /// reference with clones.
        /// </summary>
        public MissionCategoryMold category;
        public MissionRarityMold rarity;
        public int duration;
        public RewardMold reward;

        public MissionMold()
            : base("mission")
        {
            
        }

        public override JsonGameMold CloneNew()
        {
            return new MissionMold();
        }

        protected override object DoClone()
        {
            var clone = new MissionMold();
            clone.name = name;
            clone.complete_ts = complete_ts;
            clone.category = category;
            clone.rarity = rarity;
            clone.duration = duration;
            clone.reward = reward;

            return clone;
        }

        public override GameData Convert()
        {
            return (Mission)this;
        }

        public static explicit operator Mission(MissionMold missionData)
        {
            if(missionData == null)
            {
                return null;
            }

            return new Mission(missionData);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch(key)
            {
                case "name":
                    name = (string)value;
                    break;
                case "complete_ts":
                    complete_ts = value.GetLong(false);
                    break;
                case "duration":
                    duration = (int)value;
                    break;
                case "category":
                    category = value.ParseBaseObject<MissionCategoryMold>(isMold);
                    break;
                case "rarity":
                    rarity = value.ParseBaseObject<MissionRarityMold>(isMold);
                    break;
                case "reward":
                    reward = value.ParseBaseObject<RewardMold>(isMold);
                    break;
            }
        }

        public string GetName()
        {
            return name;
        }
    }
}
