/*
 * Base for language loaders, whose subclasses implement sync and async loading of a
 * LanguageLoadRequest and reading named files from primary and secondary sources.
 */
using UnityEngine;

namespace BelsaNex.ClientUnity.Localization.Loader
{
    public abstract class AbstractLanguageLoader : ILanguageLoader
    {
        public abstract void LoadLanguage(LanguageLoadRequest request);

        public abstract void LoadLanguageAsync(LanguageLoadRequest request);

        protected abstract string LoadPrimaryFile(string fileName);

        protected abstract string LoadSecondaryFile(string fileName);
    }
}
