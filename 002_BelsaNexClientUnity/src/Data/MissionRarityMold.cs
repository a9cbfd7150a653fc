/*
 * Holds a mission rarity's name and its integer weight, set from the "name" and "weight" keys,
 * with other keys ignored. DoClone copies both values, CloneNew returns an empty instance, and
 * GetName serves INameable.
 */
using UnityEngine;
using LitJson;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace BelsaNex.ClientUnity.Data
{
    public class MissionRarityMold : JsonGameMold, INameable
    {
        public string name;
        public int weight;

        public MissionRarityMold()
            : base("mission_rarity")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new MissionRarityMold();
        }

        protected override object DoClone()
        {
            return new MissionRarityMold()
            {
                name = this.name,
                weight = this.weight,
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

                case "weight":
                    // weight stays 0 when the key is absent.
                    weight = ((int)value);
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
