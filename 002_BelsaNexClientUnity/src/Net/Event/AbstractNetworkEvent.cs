using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using LitJson;
using System;
using BelsaNex.ClientUnity.Data.Utils;

namespace BelsaNex.ClientUnity.Net.Event
{
    public abstract class AbstractNetworkEvent : EventArgs, IJsonDataParser
    {
        public string key;
        public string type;
        public int timestamp;
        public int last_sent;
        public bool acknowledge;


        /// <summary>
        /// Keys that are not recognised are skipped. Each cast throws if the JSON value has a
        /// different type.
        /// </summary>
        public void ParseKey(MoldManager moldManager, string key, JsonData value)
        {
            // Using string comparison currently. Since keywords are constant, you could also use a constant
            // identifier (integer) defined in this class instead, however working with positions can cause
            // problems if the order of keywords in the JSON format changes.
            switch (key)
            {
                case "data":
                    // The nested data object is passed to the subclass's ParseData one key at a
                    // time.
                    JsonParserUtils.ParseObject(moldManager, ParseData, value);
                    break;
                case "key":
                    this.key = (String) value;
                    break;
                case "type":
                    this.type = (String) value;
                    break;
                case "timestamp":
                    this.timestamp = (int) value;
                    break;
                case "last_sent":
                    this.last_sent = (int) value;
                    break;
                case "acknowledge":
                    this.acknowledge = (bool) value;
                    break;
            }
        }

        protected abstract void ParseData(MoldManager moldManager, string key, JsonData value);
    }
}
