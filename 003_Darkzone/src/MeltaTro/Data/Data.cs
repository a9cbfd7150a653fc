/*
 * Wraps a key/value pair as game data, built from a type and subtype or copied from a DataMold,
 * and prints it as "key: value" text.
 */
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Data
{
    public class Data : GameData
    {
        public Data(string type, string subtype)
         : base(type, subtype) 
        {
        }

        public Data(DataMold mold)
         : this(mold.type, mold.subtype)
        {
            Key = mold.key;
            Value = mold.value;
        }

        public string Key 
        { 
            get; 
            set; 
        }

        public string Value 
        { 
            get; 
            set; 
        }

        // Converts the Mold -> Data
        public static explicit operator Data(DataMold mold)
        {
            // A null mold casts to a null Data here, because the constructor would throw when it
            // reads mold.type.
            if (mold == null)
            {
                return null;
            }

            return new Data(mold);
        }

        public override string ToString()
        {
            return Key + ": " + Value;
        }
    }
}
