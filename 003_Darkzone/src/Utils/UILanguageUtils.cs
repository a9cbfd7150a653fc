using System;

namespace Utils
{
    /// <summary>
    /// The languages the game's UI is shipped in (the language panel's choices); chat translations are
    /// asked for in one of these.
    /// </summary>
    public static class UILanguageUtils
    {
        public static readonly string[] SupportedLanguages = { "en-US", "de-DE", "es-ES", "ru-RU", "fr-FR" };

        public static bool IsSupportedLanguage(string language)
        {
            return Array.IndexOf(SupportedLanguages, language) >= 0;
        }
    }
}
