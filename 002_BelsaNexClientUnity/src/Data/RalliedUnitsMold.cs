/*
 * Stores an x/y coordinate, a player id read as a long, and the unit groups found there, each
 * parsed from its own JSON key. DoClone copies the four fields and keeps the same unit_groups
 * array reference.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
    /// <summary>
    /// Base container of rallied units at a coordinate.
    /// </summary>
    public class RalliedUnitsMold : JsonGameMold
    {
        public int x;
        public int y;
        public long player;
        public UnitGroupMold[] unit_groups;

        public RalliedUnitsMold() : base("rallied_units") { }

        public override JsonGameMold CloneNew()
        {
            return new RalliedUnitsMold();
        }

        protected override object DoClone()
        {
            return new RalliedUnitsMold
            {
                x = x,
                y = y,
                player = player,
                unit_groups = unit_groups
            };
        }

        protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
        {
            switch (key)
            {
                case "x":
                    x = (int)value;
                    break;

                case "y":
                    y = (int)value;
                    break;

                case "player":
                    // player is read with GetLong, while x and y are cast straight to int.
                    player = value.GetLong();
                    break;

                case "unit_groups":
                    // Each group is parsed through ParseBaseObjectArray with this container's
                    // MoldManager and isMold flag, so the nested groups follow the same parse mode
                    // as the container.
                    unit_groups = value.ParseBaseObjectArray<UnitGroupMold>(moldManager, isMold);
                    break;
            }
        }
    }
}
