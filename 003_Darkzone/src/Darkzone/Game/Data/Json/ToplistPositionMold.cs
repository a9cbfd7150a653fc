/*
 * Holds one position entry for a toplist read from JSON: an int toplist, a long value, an int
 * position and a long timestamp. OnParseKey reads each recognised key, DoClone copies all four
 * fields, and Convert wraps the mold in a ToplistPosition through the explicit cast, which returns
 * null for a null mold.
 */
using System;
using BelsaNex.ClientUnity.Data;
using LitJson;

namespace Darkzone.Game.Data.Json
{
    public class ToplistPositionMold : JsonGameMold
    {
        public int toplist;
        public long value;
        public int position;
        public long timestamp;

        public ToplistPositionMold()
            : base("toplist_position")
        {

        }

        public override JsonGameMold CloneNew()
        {
            return new ToplistPositionMold();
        }

        protected override object DoClone()
        {
            var clone = new ToplistPositionMold();
            clone.toplist = toplist;
            clone.value = value;
            clone.position = position;
            clone.timestamp = timestamp;

            return clone;
        }

        public override GameData Convert()
        {
            return (ToplistPosition)this;
        }

        public static explicit operator ToplistPosition(ToplistPositionMold mold)
        {
            if (mold == null)
            {
                return null;
            }

            return new ToplistPosition(mold);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch(key)
            {
                case "toplist":
                    toplist = (int)value;
                    break;
                case "value":
                    // this. is needed because the parameter named value hides the field of the
                    // same name; without it, the name on the left would refer to the parameter
                    // instead of the field.
                    this.value = value.GetLong();
                    break;
                case "position":
                    position = (int)value;
                    break;
                case "timestamp":
                    timestamp = value.GetLong();
                    break;
            }
        }
    }
}
