using System;

namespace BelsaNex.ClientUnity.Localization.Translate
{
    /// <summary>
    /// Marks a field holding an array of language keys, as LanguageUtils.CreateLanguageArray makes
    /// them; the keys carry no default text.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class TranslateArrayAttribute : Attribute
    {
        public readonly bool forServer;

        public TranslateArrayAttribute(bool forServer = false)
        {
            this.forServer = forServer;
        }
    }
}
