using System.Globalization;
using System.Text;

namespace BelsaNex.ClientUnity.Localization
{
    /// <summary>
    /// Language keys are lower case letters, digits and underscores, e.g. "Hello World!" gives the
    /// key "hello_world". Client files are named with the client prefix, the init file with both
    /// prefixes, server files by the bare language code.
    /// </summary>
    public static class LanguageUtils
    {
        public const string ClientFilenamePrefix = "client_";
        public const string InitLanguagePrefix = "init_";

        public static string ConvertToLanguageTag(string text)
        {
            if (text == null)
            {
                return string.Empty;
            }

            var builder = new StringBuilder(text.Length);
            bool separator = false;
            foreach (char c in text.ToLowerInvariant())
            {
                if ((c >= 'a' && c <= 'z') || (c >= '0' && c <= '9'))
                {
                    if (separator && builder.Length > 0)
                    {
                        builder.Append('_');
                    }
                    builder.Append(c);
                    separator = false;
                }
                else
                {
                    separator = true;
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// The keys of format for 0 up to count - 1, e.g. ("tip_{0}", 2) gives tip_0 and tip_1.
        /// </summary>
        public static string[] CreateLanguageArray(string format, int count)
        {
            var keys = new string[count];
            for (int i = 0; i < count; i++)
            {
                keys[i] = string.Format(format, i);
            }

            return keys;
        }

        /// <summary>
        /// A valid entry is a key, not text: not empty and made of key characters only. With
        /// mustExist it must also be answered by the loaded client language or a Translate default.
        /// </summary>
        public static bool ValidateLanguageEntry(string entry, bool mustExist)
        {
            if (string.IsNullOrEmpty(entry))
            {
                return false;
            }

            foreach (char c in entry)
            {
                if (!((c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '_' || c == '.'))
                {
                    return false;
                }
            }

            return !mustExist || LanguageContext.GetScriptLanguageEntry(entry, null) != null;
        }

        /// <summary>
        /// The two-letter ISO 639-1 code of the system's user interface language, e.g. "en".
        /// </summary>
        public static string Get2LetterISOCodeFromSystemLanguage()
        {
            return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        }

        /// <summary>
        /// Drops a leading language code written as "code:", e.g. "en-US:Sword" gives "Sword".
        /// </summary>
        public static string StripLanguagePrefix(string name)
        {
            if (name == null)
            {
                return null;
            }

            int position = name.IndexOf(':');
            return position >= 0 ? name.Substring(position + 1) : name;
        }
    }
}
