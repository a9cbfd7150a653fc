/*
 * Ordered token list for one property's value, built by BaseParser. JsonConstraint.GetConstraint
 * later reads this list in place, removing tokens as it goes.
 */
using System.Collections.Generic;
using LitJson;

namespace LibJsonSchema.Cache
{
    public class JsonValueCache
    {
        private List<JsonTokenCache> tokens;

        public JsonValueCache()
        {
            tokens = new List<JsonTokenCache>();
        }

        public void Add(JsonToken token, object obj)
        {
            JsonTokenCache keyValue = new JsonTokenCache(token, obj);
            tokens.Add(keyValue);
        }

        public List<JsonTokenCache> GetTokenList()
        {
            return tokens;
        }

        public void Clear()
        {
            tokens.Clear();
        }
    }
}
