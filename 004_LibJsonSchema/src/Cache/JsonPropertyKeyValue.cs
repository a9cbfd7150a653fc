/*
 * Immutable name and JSON-text pair; the complexity comparer sorts these by the document that
 * matches name.
 */
using LitJson;

namespace LibJsonSchema.Cache
{
    public class JsonPropertyKeyValue
    {
        public readonly string name;
        public readonly string json;

        public JsonPropertyKeyValue(string name, string json)
        {
            this.name = name;
            this.json = json;
        }
    }
}
