/*
 * Describes a named overwrite record for a realm: a uid, name and tag, plus three nested lists of
 * active periods, target locations and target sales. OnParseKey fills the plain values directly
 * and builds each list through ParseBaseObjectArray with the shared MoldManager and the inherited
 * isMold flag. Unknown keys are ignored. DoClone copies the plain values and shares all three
 * arrays with the source, and GetName exposes name for INameable.
 */
using UnityEngine;
using LitJson;
using BelsaNex.ClientUnity.Data.Interfaces;

namespace BelsaNex.ClientUnity.Data
{
    public class OverwriteMold : JsonGameMold, INameable
    {
        public long uid;
        public long realm;
        public string name;
        public string tag;
        /// <summary>
        /// Each of these arrays stays null when its key never appears in the parsed JSON.
        /// </summary>
        public ActivePeriodMold[] active_periods;
        public TargetLocationMold[] target_locations;
        public TargetSaleMold[] target_sales;

        public OverwriteMold()
            : base("overwrite")
        {
        }

        public override JsonGameMold CloneNew()
        {
            return new OverwriteMold();
        }

        protected override object DoClone()
        {
            // The arrays are assigned by reference, so altering an element through the clone also
            // alters the source.
            return new OverwriteMold()
            {
                uid = this.uid,
                realm = this.realm,
                name = this.name,
                tag = this.tag,
                active_periods = this.active_periods,
                target_locations = this.target_locations,
                target_sales = this.target_sales,
            }
            ;
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "uid":
                    uid = value.GetLong();
                    break;

                case "realm":
                    realm = value.GetLong();
                    break;

                case "name":
                    name = ((string)value);
                    break;

                case "tag":
                    tag = ((string)value);
                    break;

                case "active_periods":
                    active_periods = value.ParseBaseObjectArray<ActivePeriodMold>(moldManager, isMold);
                    break;

                case "target_locations":
                    target_locations = value.ParseBaseObjectArray<TargetLocationMold>(moldManager, isMold);
                    break;

                case "target_sales":
                    target_sales = value.ParseBaseObjectArray<TargetSaleMold>(moldManager, isMold);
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
