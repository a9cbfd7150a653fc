/*
 * Holds one hero level entry read from JSON: the xp required, skill points, a power value, a
 * nested RewardMold, an array of StatMold, six integer stats, and a revive time in seconds.
 * OnParseKey reads each recognised key into its field. The xp_required key accepts both int-sized
 * and long-sized numbers. DoClone copies every field, and Convert yields a HeroLevel through the
 * explicit cast, which returns null for a null mold.
 */
using BelsaNex.ClientUnity.Data;
using LitJson;

namespace Darkzone.Game.Data.Json
{
    public class HeroLevelMold : JsonGameMold
    {
        public long xp_required;

        public int skill_points;

        public long power;
        public RewardMold reward;
        public StatMold[] stats;

        public int attack;
        public int defense;
        public int health;
        public int speed;
        public int load;
        public int revive_seconds;

        public HeroLevelMold()
            : base("hero_level")
        {
            
        }

        public override JsonGameMold CloneNew()
        {
            return new HeroLevelMold();
        }

        protected override object DoClone()
        {
            var clone = new HeroLevelMold();
            clone.xp_required = xp_required;
            clone.skill_points = skill_points;
            // The reward object and the stats array are shared by reference with the clone.
            clone.reward = reward;
            clone.power = power;
            clone.stats = stats;
            clone.attack = attack;
            clone.defense = defense;
            clone.health = health;
            clone.speed = speed;
            clone.load = load;
            clone.revive_seconds = revive_seconds;
            return clone;
        }

        public static explicit operator HeroLevel(HeroLevelMold levelData)
        {
            if(levelData == null)
            {
                return null;
            }

            return new HeroLevel(levelData);
        }

        public override GameData Convert()
        {
            return (HeroLevel)this;
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch(key)
            {
                case "xp_required":
                    // LitJson keeps a number that fits in an int as an int and only larger numbers
                    // as a long. The long cast is taken only when IsLong says the value holds a
                    // long; otherwise the int cast is used and widened. For example, 1200 is read
                    // as an int and widened, while 5000000000 is read as a long.
                    xp_required = value.IsLong ? (long)value : (int)value;
                    break;
                case "skill_points":
                    skill_points = (int)value;
                    break;
                case "reward":
                    reward = value.ParseBaseObject<RewardMold>(isMold);
                    break;
                case "power":
                    power = value.GetLong();
                    break;
                case "stats":
                    // Unlike reward, stats goes through the overload that also receives the
                    // current stats array.
                    stats = value.ParseBaseObjectArray<StatMold>(stats, isMold);
                    break;
                case "attack":
                    attack = (int)value;
                    break;
                case "defense":
                    defense = (int)value;
                    break;
                case "health":
                    health = (int)value;
                    break;
                case "speed":
                    speed = (int)value;
                    break;
                case "load":
                    load = (int)value;
                    break;
                case "revive_seconds":
                    revive_seconds = (int)value;
                    break;
            }
        }
    }
}
