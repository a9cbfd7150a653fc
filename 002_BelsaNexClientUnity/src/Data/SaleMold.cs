/*
 * Represents one sale offer read from JSON: the purchase it targets, purchase state and counts, a
 * group number, timing values for duration, expiry and re-offer delays, a purchase limit and two
 * sets of requirements. OnParseKey assigns one field per recognised key. Some keys use strict
 * LitJson casts and others use GetInt or GetLong helper calls. DoClone builds a copy that shares
 * the requirement arrays.
 */
using BelsaNex.ClientFramework;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
    public class SaleMold : JsonGameMold {
        public string target_purchase;
        public bool purchased;
        public int purchase_count;
        public int sales_group;
        public int duration;
        public long expire_ts;
        public int reoffer_expire_delay;
        public int reoffer_purchase_delay;
        public bool active;
        public bool repurchasable;
        public int purchase_limit;
        public RequirementMold[] single_requirements;
        public RequirementMold[] requirements;

        public SaleMold() : base("sale") {

        }

        public override JsonGameMold CloneNew() {
            return new SaleMold();
        }

        /// <summary>
        /// Both requirement arrays are shared by reference with the original; every other field is
        /// a value or an immutable string and is copied independently.
        /// </summary>
        protected override object DoClone() {
            return new SaleMold {
                target_purchase = target_purchase,
                purchased = purchased,
                purchase_count = purchase_count,
                sales_group = sales_group,
                duration = duration,
                expire_ts = expire_ts,
                reoffer_expire_delay = reoffer_expire_delay,
                reoffer_purchase_delay = reoffer_purchase_delay,
                active = active,
                repurchasable = repurchasable,
                purchase_limit = purchase_limit,
                single_requirements = single_requirements,
                requirements = requirements
            };
        }

        /// <summary>
        /// Unrecognised keys are ignored, so fields that are missing keep their defaults: false for
        /// the flags, 0 for counts and timestamps, and null for the two arrays.
        /// </summary>
        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value) {
            switch (key) {
                case "target_purchase":
                    target_purchase = (string)value;
                    break;

                case "purchased":
                    // The bool cast throws InvalidCastException unless the JSON holds a real
                    // boolean, so a 0 or 1 sent here fails parsing; active and repurchasable
                    // follow the same rule.
                    purchased = (bool)value;
                    break;

                case "purchase_count":
                    // Unlike the neighbouring int fields, purchase_count uses the strict cast
                    // rather than GetInt(false), so its JSON value must be an int.
                    purchase_count = (int)value;
                    break;

                case "sales_group":
                    sales_group = value.GetInt(false);
                    break;

                case "duration":
                    duration = value.GetInt(false);
                    break;

                case "expire_ts":
                    expire_ts = value.GetLong(false);
                    break;

                case "reoffer_expire_delay":
                    reoffer_expire_delay = value.GetInt(false);
                    break;

                case "reoffer_purchase_delay":
                    reoffer_purchase_delay = value.GetInt(false);
                    break;

                case "active":
                    active = (bool)value;
                    break;

                case "repurchasable":
                    repurchasable = (bool)value;
                    break;

                case "purchase_limit":
                    purchase_limit = value.GetInt(false);
                    break;

                case "single_requirements":
                    // single_requirements and requirements are parsed the same way into separate
                    // arrays; nothing here merges or compares them.
                    single_requirements = value.ParseBaseObjectArray<RequirementMold>(moldManager, isMold);
                    break;

                case "requirements":
                    requirements = value.ParseBaseObjectArray<RequirementMold>(moldManager, isMold);
                    break;
            }
        }
    }
}
