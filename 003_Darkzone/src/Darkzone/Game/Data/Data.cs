/*
 * Wraps a single key string and value string taken from a mold.
 */
using BelsaNex.ClientUnity.Data;
using Darkzone.Game.Data.Json;

namespace Darkzone.Game.Data
{
    public class Data : GameData
    {
        public Data(string type, string subtype) : base(type, subtype)
        {
        }

        public Data(DataMold mold) : this(mold.type, mold.subtype)
        {
            Key = mold.key;
            Value = mold.value;
        }

        public string Key { get; set; }
        public string Value { get; set; }

        public override string ToString()
        {
            // String concatenation treats null as empty, so Key "a" with Value null prints "a: ".
            return Key + ": " + Value;
        }
    }
}
