/*
 * Holds a unit type read from JSON under the "unit_type" tag: a name plus bonus and weakness
 * arrays of TargetUnitTypeMold. The arrays are filled by OnParseKey, copied by DoClone and
 * converted to UnitType by the explicit operator, which maps null to null.
 */
using BelsaNex.ClientUnity.Data;
using LitJson;

namespace Darkzone.Game.Data.Json
{
    public class UnitTypeMold : JsonGameMold
    {
        public string name;
        public TargetUnitTypeMold[] bonus;
        public TargetUnitTypeMold[] weakness;

        public UnitTypeMold() : base("unit_type") { }
        public override JsonGameMold CloneNew()
        {
            return new UnitTypeMold();
        }

        /// <summary>
        /// The copy is shallow, so the clone shares the same bonus and weakness arrays as the
        /// original.
        /// </summary>
        protected override object DoClone()
        {
            UnitTypeMold mold = new UnitTypeMold();
            mold.name = name;
            mold.bonus = bonus;
            mold.weakness = weakness;
            return mold;
        }

        public override GameData Convert()
        {
            return (UnitType)this;
        }

        public static explicit operator UnitType(UnitTypeMold mold)
        {
            if (mold == null) return null;
            else return new UnitType(mold);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            // Unmatched keys are skipped without error, leaving those fields as they were.
            switch (key)
            {
                case "name":
                    name = (string)value;
                    break;
                case "bonus":
                    bonus = value.ParseBaseObjectArray<TargetUnitTypeMold>(bonus, isMold);
                    break;
                case "weakness":
                    weakness = value.ParseBaseObjectArray<TargetUnitTypeMold>(weakness, isMold);
                    break;
            }
        }
    }
}
