/*
 * Builds a mission from JSON by combining plain values (name, complete_ts, duration) with three
 * nested molds: category, rarity and reward. Each nested mold is parsed through ParseBaseObject
 * with the same MoldManager and the inherited isMold flag. Keys not in the switch are skipped.
 * DoClone copies references to the nested molds, so a copy and its source share one category,
 * rarity and reward object.
 */
using UnityEngine;
using LitJson;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace BelsaNex.ClientUnity.Data
{
    public class MissionMold : JsonGameMold, INameable
    {
        public string name;
        public long complete_ts;
        public MissionCategoryMold category;
        public MissionRarityMold rarity;
        /// <summary>
        /// duration is an int, read with the int cast, while complete_ts is a long read through
        /// GetLong.
        /// </summary>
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
            return new MissionMold()
            {
                name = this.name,
                complete_ts = this.complete_ts,
                category = this.category,
                rarity = this.rarity,
                duration = this.duration,
                reward = this.reward,
            }
            ;
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "name":
                    name = ((string)value);
                    break;

                case "complete_ts":
                    complete_ts = value.GetLong();
                    break;

                case "duration":
                    duration = ((int)value);
                    break;

                // Since each key is matched in the switch, the order of keys in the JSON does not
                // matter. A repeated key overwrites the value set earlier.
                case "category":
                    category = value.ParseBaseObject<MissionCategoryMold>(moldManager, isMold);
                    break;

                case "rarity":
                    rarity = value.ParseBaseObject<MissionRarityMold>(moldManager, isMold);
                    break;

                case "reward":
                    reward = value.ParseBaseObject<RewardMold>(moldManager, isMold);
                    break;

                default:
                    break;
            }
            ;
        }

        public string GetName()
        {
            return name;
        }
    }
}
