/*
 * Answers typed lookups on the server's JSON object, each with a default. GetValue picks the
 * section object or the root and then the key. Each getter checks the JSON type before converting,
 * so a wrong type gives the default instead of 0 or false. Only the boolean and long getters take
 * a section.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Config.Server
{
    /// <summary>
    /// The settings the server sends, a JSON object: the game's values as top-level keys and the
    /// client's in the "client" section object. A missing or unreadable value gives the default.
    /// </summary>
    public class ServerConfig
    {
        public const string ClientSection = "client";

        private readonly JsonData data;

        public ServerConfig(JsonData data)
        {
            this.data = data;
        }

        private JsonData GetValue(string section, string key)
        {
            // A missing section gives a null root, and Get on null returns null, so the default
            // applies.
            JsonData root = section != null ? data.Get(section) : data;
            return root.Get(key);
        }

        public bool GetBoolean(string section, string key, bool defaultValue)
        {
            JsonData value = GetValue(section, key);
            // Doubles are excluded, so 1.0 gives the default. Any string is accepted, and "no"
            // gives false.
            return value != null && (value.IsBoolean || value.IsInt || value.IsLong || value.IsString) ? value.GetBoolean() : defaultValue;
        }

        public long GetLong(string section, string key, long defaultValue)
        {
            JsonData value = GetValue(section, key);
            // Doubles are truncated, so 2.9 gives 2. Strings are rejected, even numeric ones.
            return value != null && (value.IsInt || value.IsLong || value.IsDouble) ? value.GetLong(false) : defaultValue;
        }

        public int GetInteger(string key, int defaultValue)
        {
            return (int)GetLong(null, key, defaultValue);
        }

        public string GetString(string key, string defaultValue)
        {
            JsonData value = GetValue(null, key);
            return value != null && value.IsString ? (string)value : defaultValue;
        }

        public int[] GetIntegerArray(string key, int[] defaultValue = null)
        {
            JsonData value = GetValue(null, key);
            if (value == null || !value.IsArray)
            {
                return defaultValue;
            }

            var result = new int[value.Count];
            for (int i = 0; i < result.Length; i++)
            {
                // Numeric strings parse, so "5" gives 5. Other values give 0 without a warning, so
                // [1,"x",3] gives [1,0,3].
                result[i] = value[i].GetInt(false);
            }

            return result;
        }
    }
}
