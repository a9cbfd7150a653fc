/*
 * Binds a property key to a nested JsonObjectCache. BaseParser creates one when an object opens
 * under a key, and GetValue returns that object.
 */
using LitJson;

namespace LibJsonSchema.Cache
{
    public class JsonKeyObjectCache : IKeyValue
    {
        public string key;
        public JsonObjectCache value;

        public JsonKeyObjectCache() { }

        public JsonKeyObjectCache(string key, JsonObjectCache value)
        {
            this.key = key;
            this.value = value;
        }

        public string GetKey()
        {
            return key;
        }

        public object GetValue()
        {
            return value;
        }
    }
}
