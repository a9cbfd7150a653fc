using System;

namespace BelsaNex.ClientUnity.Localization.Translate
{
    /// <summary>
    /// Marks a field whose value is a language key and gives the key's default text, which
    /// LanguageContext answers when no loaded language file holds the key. forServer marks a key
    /// that is needed before the client language is loaded; the extraction tools read the flags.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class TranslateAttribute : Attribute
    {
        public const string TodoText = "TODO";

        public readonly string text;
        public readonly bool forServer;
        public readonly bool isScriptTranslate;

        public bool ManualUpdate { get; set; }

        public TranslateAttribute(string text = TodoText, bool forServer = false, bool isScriptTranslate = true)
        {
            this.text = text;
            this.forServer = forServer;
            this.isScriptTranslate = isScriptTranslate;
            ManualUpdate = true;
        }
    }
}
