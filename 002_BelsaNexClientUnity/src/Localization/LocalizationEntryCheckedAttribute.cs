using System;

namespace BelsaNex.ClientUnity.Localization
{
    /// <summary>
    /// Marks a parameter that must hold a language key, which the method checks with
    /// LanguageUtils.ValidateLanguageEntry.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.Property)]
    public class LocalizationEntryCheckedAttribute : Attribute
    {
    }
}
