/*
 * Receives a JSON document one LitJson token at a time.
 */
using LitJson;

namespace LibJsonSchema
{
    public interface IJsonParser
    {
        void Parse(JsonToken token, object Value);
    }
}
