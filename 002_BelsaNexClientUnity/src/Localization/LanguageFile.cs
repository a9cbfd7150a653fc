/*
 * Both parsers add to one ordinal, case-sensitive dictionary. Parsing a second text therefore
 * merges into the entries, and a repeated key keeps its last value. Only string values are kept;
 * numbers, booleans and other values are skipped. version only labels the file and its log
 * message; GetEntry never reads it.
 */
using System.Collections.Generic;
using LitJson;

namespace BelsaNex.ClientUnity.Localization
{
    /// <summary>
    /// The entries of one language file, a JSON object of key and text pairs. Parse reads it
    /// through the JSON object model; ParseFast reads the tokens only and keeps the string values.
    /// </summary>
    public class LanguageFile
    {
        public LanguageVersionInfo version;

        private readonly Dictionary<string, string> entries = new Dictionary<string, string>(System.StringComparer.Ordinal);

        public LanguageFile(LanguageVersionInfo version)
        {
            this.version = version;
        }

        public void SetVersionInfo(LanguageVersionInfo version)
        {
            this.version = version;
        }

        public void Parse(string contents)
        {
            // A null or non-object result leaves the entries as they were.
            JsonData data = BelsaNex.ClientFramework.Utils.JsonUtils.ConvertToJsonData(contents);
            if (data == null || !data.IsObject)
            {
                return;
            }

            foreach (string key in data.Keys)
            {
                JsonData value = data[key];
                if (value != null && value.IsString)
                {
                    entries[key] = (string)value;
                }
            }
        }

        public void ParseFast(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            try
            {
                JsonReader reader = new JsonReader(text);
                string key = null;
                while (reader.Read())
                {
                    // Nesting is not tracked: a property name inside a nested object replaces the
                    // pending key, so {"a":{"b":"x"}} stores b = x.
                    if (reader.Token == JsonToken.PropertyName)
                    {
                        key = (string)reader.Value;
                    }
                    else if (reader.Token == JsonToken.String && key != null)
                    {
                        entries[key] = (string)reader.Value;
                        key = null;
                    }
                }
            }
            catch (JsonException e)
            {
                // Entries read before the bad token stay stored; the error is only logged.
                LogUtils.LogWarning("Invalid language file " + version + ": " + e.Message);
            }
        }

        public bool IsEmpty()
        {
            return entries.Count == 0;
        }

        /// <summary>
        /// Null when the file holds no entry for the key.
        /// </summary>
        public string GetEntry(string key)
        {
            string entry;
            if (key == null || !entries.TryGetValue(key, out entry))
            {
                return null;
            }

            return entry;
        }
    }
}
