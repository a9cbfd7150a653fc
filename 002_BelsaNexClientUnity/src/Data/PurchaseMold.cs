/*
 * Describes a purchase entry parsed from JSON, made up of a name, reward, unlock flag, tier,
 * style, extra value and sku, and exposes the name through INameable. OnParseKey sets one field
 * per key, DoClone copies all seven fields, and CloneNew returns an empty instance.
 */
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    public class PurchaseMold : JsonGameMold, INameable
    {
        public string name;
        public RewardMold reward;
        public bool require_unlock;
        public int tier;
        public int style;
        public int extra_value;
        public string sku;

        public PurchaseMold() : base("purchase") { }

        public override JsonGameMold CloneNew()
        {
            return new PurchaseMold();
        }

        /// <summary>
        /// Every field must appear here and in OnParseKey. A field added to the class but left out
        /// of either one stays at its default in clones or in parsed instances.
        /// </summary>
        protected override object DoClone()
        {
            return new PurchaseMold
            {
                name = name,
                reward = reward,
                require_unlock = require_unlock,
                tier = tier,
                style = style,
                extra_value = extra_value,
                sku = sku
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "name":
                    name = (string) value;
                    return;
                
                case "reward":
                    reward = value.ParseBaseObject<RewardMold>(moldManager, isMold);
                    return;
                
                case "require_unlock":
                    require_unlock = (bool) value;
                    return;
                
                case "tier":
                    tier = (int) value;
                    return;
                
                case "style":
                    style = (int) value;
                    return;
                
                case "extra_value":
                    extra_value = (int) value;
                    return;
                
                case "sku":
                    sku = (string) value;
                    return;
            }
        }

        /// <summary>
        /// Returns null when no name key was parsed, because name has no initial value.
        /// </summary>
        public string GetName()
        {
            return name;
        }
    }
}
