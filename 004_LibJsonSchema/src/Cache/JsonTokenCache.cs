/*
 * One recorded LitJson token with its value as read, for example Int with 32.
 */
using LitJson;

namespace LibJsonSchema.Cache
{
    public class JsonTokenCache
    {
        public JsonToken token;
        public object value;

        public JsonTokenCache(JsonToken token, object value)
        {
            this.token = token;
            this.value = value;
        }
    }
}
