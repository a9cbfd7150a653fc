namespace BelsaNex.ClientUnity.Localization
{
    /// <summary>
    /// Lets a key be looked up as "key".GetScriptLanguageEntry().
    /// </summary>
    public static class LanguageEntryExtensions
    {
        public static string GetScriptLanguageEntry(this string key)
        {
            return LanguageContext.GetScriptLanguageEntry(key);
        }

        public static string GetServerLanguageEntry(this string key)
        {
            return LanguageContext.GetServerLanguageEntry(key);
        }
    }
}
