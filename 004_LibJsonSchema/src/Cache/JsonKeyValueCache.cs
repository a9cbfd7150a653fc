/*
 * Binds a property key to the JsonValueCache that collects that property's non-object tokens; the
 * collector starts empty.
 */
using LitJson;

namespace LibJsonSchema.Cache
{
    public class JsonKeyValueCache : IKeyValue
    {
        public string key;
        public JsonValueCache value;

        public JsonKeyValueCache(string key)
        {
            this.key = key;
            this.value = new JsonValueCache();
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
