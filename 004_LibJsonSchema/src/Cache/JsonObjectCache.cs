/*
 * Ordered list of the entries read for one JSON object, kept in source order; entries with the
 * same key are not merged.
 */
using System.Collections.Generic;

namespace LibJsonSchema.Cache
{
    public class JsonObjectCache
    {
        private List<IKeyValue> keyValues;

        public JsonObjectCache()
        {
            keyValues = new List<IKeyValue>();
        }

        public void Add(IKeyValue keyValue)
        {
            keyValues.Add(keyValue);
        }

        public List<IKeyValue> GetKeyValues()
        {
            return keyValues;
        }
        
        public void Clear()
        {
            keyValues.Clear();
        }
    }
}
