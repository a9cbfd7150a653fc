/*
 * Holds one hero parsed from JSON. It has a uid together with a flag recording whether that uid
 * was present, the owner id, icon, name, xp, a return_ts timestamp, and the owner's name, icon,
 * alliance id and alliance tag. It also holds arrays of skills, stats, levels, equipped items and
 * slots. OnParseKey fills these from the matching keys, and for the array fields it builds
 * HeroSkillMold, StatMold, HeroLevelMold, ItemMold and SlotMold objects. DoClone copies every
 * field, Convert wraps the mold in a Hero, and GetName serves INameable.
 */
using Darkzone.Game;
using Darkzone.Game.Data;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace Darkzone.Game.Data.Json
{
    public class HeroMold : JsonGameMold, INameable
    {
        public long uid;
        /// <summary>
        /// Set to true only when a uid key is parsed, so callers can tell a hero whose uid was
        /// never sent from one whose uid is 0.
        /// </summary>
        public bool hasUid;
        public long ownerUid;
        public int icon;
        public string name;
        public long xp;
        public long return_ts;

        /// <summary>
        /// Stays at -1 whenever _alliance is missing from the JSON.
        /// </summary>
        public long _alliance = -1L;

        public HeroSkillMold[] skills;
        public StatMold[] stats;
        public HeroLevelMold[] levels;
        public ItemMold[] equipped;
        public SlotMold[] slots;

        public string _owner_name;
        public int _owner_icon;
        public string _alliance_tag;

        public HeroMold()
            : base("hero")
        {
            
        }

        public override JsonGameMold CloneNew()
        {
            return new HeroMold();
        }

        protected override object DoClone()
        {
            var clone = new HeroMold();
            clone.uid = uid;
            clone.hasUid = hasUid;
            clone.ownerUid = ownerUid;
            clone.name = name;
            clone.icon = icon;
            clone.xp = xp;
            
            // The clone shares these arrays with the original rather than copying them.
            clone.skills = skills;
            clone.stats = stats;
            
            clone.levels = levels;
            clone.equipped = equipped;
            clone.slots = slots;
            clone.return_ts = return_ts;

            clone._owner_name = _owner_name;
            clone._owner_icon = _owner_icon;
            clone._alliance = _alliance;
            clone._alliance_tag = _alliance_tag;
            return clone;
        }

        public override GameData Convert()
        {
            return (Hero)this;
        }

        public static explicit operator Hero(HeroMold heroData)
        {
            if(heroData == null)
            {
                return null;
            }

            return new Hero(heroData);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch (key)
            {
                case "uid":
                    uid = value.GetLong();
                    hasUid = true;
                    break;
                case "owner":
                    // The JSON key is owner, but the field is ownerUid.
                    ownerUid = value.GetLong();
                    break;
                case "name":
                    name = (string)value;
                    break;
                case "xp":
                    xp = value.GetLong();
                    break;
                case "icon":
                    icon = (int)value;
                    break;
                case "skills":
                    skills = value.ParseBaseObjectArray<HeroSkillMold>(isMold);
                    break;
                case "stats":
                    stats = value.ParseBaseObjectArray<StatMold>(stats, isMold);
                    break;
                case "levels":
                    levels = value.ParseBaseObjectArray<HeroLevelMold>(levels, isMold);
                    break;
                case "equipped":
                    // equipped passes null to this method, where stats, levels and slots pass
                    // their current arrays.
                    equipped = value.ParseBaseObjectArray<ItemMold>(null, isMold);
                    break;
                case "slots":
                    slots = value.ParseBaseObjectArray<SlotMold>(slots, isMold);
                    break;
                case "return_ts":
                    return_ts = value.GetLong(false);
                    break;
                case "_owner_name":
                    // _owner_name and _alliance_tag stay null for a JSON null instead of going
                    // through the string conversion.
                    _owner_name = (value == null) ? null : (string)value;
                    break;
                case "_owner_icon":
                    _owner_icon = value.GetInt(false);
                    break;
                case "_alliance":
                    _alliance = value.GetLong(false);
                    break;
                case "_alliance_tag":
                    _alliance_tag = (value == null) ? null : (string)value;
                    break;
            }
        }

        /// <summary>
        /// Satisfies INameable by returning the parsed name, which is null if no name key was seen.
        /// </summary>
        public string GetName()
        {
            return name;
        }
    }
}
