/*
 * Loads language text files into the shared LanguageContext, and subclasses supply how a file is
 * read from a primary and a secondary source. Each public load builds a file name from a prefix
 * and the language code. It tries the requested version first, then falls back to
 * LanguageVersionInfo.DefaultParams. A parsed, non-empty file is handed to a context setter.
 */
using System;

namespace BelsaNex.ClientUnity.Localization.Loader
{
    public abstract class LanguageLoader : ILanguageLoader
    {
        protected abstract string LoadPrimaryFile(string fileName);
        protected abstract string LoadSecondaryFile(string fileName);
        public abstract void LoadLanguage(LanguageLoadRequest request);
        public abstract void LoadLanguageAsync(LanguageLoadRequest request);

        public bool LoadInitLanguage(LanguageVersionInfo version)
        {
            LanguageContext context = LanguageContext.Instance;
            if (version.languageCode == null || context == null) return false;
            LoadLanguageFileWithFallback(LanguageUtils.ClientFilenamePrefix + LanguageUtils.InitLanguagePrefix,
                version, context.GetClientLanguage(), context.SetInitLanguage);
            // Returns true even if both the requested and the default file failed to load. False
            // only means the language code or the context was missing.
            return true;
        }

        public bool LoadLanguage(LanguageVersionInfo version)
        {
            LanguageContext context = LanguageContext.Instance;
            if (version.languageCode == null || context == null) return false;
            // The server file name is the bare language code, and it loads before the client file
            // that carries the client prefix.
            LoadLanguageFileWithFallback(null, version, context.GetServerLanguage(), context.SetServerLanguage);
            LoadLanguageFileWithFallback(LanguageUtils.ClientFilenamePrefix, version, context.GetClientLanguage(), context.SetClientLanguage);            
            return true;
        }

        private string GetFileNameWithPrefix(string languageFilePrefix, LanguageVersionInfo version)
        {
            // For example, a null or empty prefix yields just the language code.
            return string.IsNullOrEmpty(languageFilePrefix) ? version.languageCode : languageFilePrefix + version.languageCode;
        }

        protected virtual bool LoadLanguageFileWithFallback(string languageFilePrefix,
            LanguageVersionInfo version, LanguageFile file, LanguageSetter Store)
        {
            bool isLoaded = LoadLanguageFile(GetFileNameWithPrefix(languageFilePrefix, version), version, file, Store);
            if (isLoaded) return true;
            return LoadLanguageFile(GetFileNameWithPrefix(languageFilePrefix, LanguageVersionInfo.DefaultParams), LanguageVersionInfo.DefaultParams, file, Store);
        }

        protected virtual bool LoadLanguageFile(string fileName,
            LanguageVersionInfo version, LanguageFile file, LanguageSetter Store)
        {        
            // If the context already holds an equal version, nothing is read and the load counts
            // as a success.
            if (file != null && file.version.Equals(version)) return true;
            string contents = LoadPrimaryFile(fileName);
            // An empty primary result falls through to the secondary source. Only a null secondary
            // result fails, while an empty one is parsed and then rejected.
            if (string.IsNullOrEmpty(contents))
                contents = LoadSecondaryFile(fileName);
            if (contents == null) return false;
            var languageFile = new LanguageFile(version);
            languageFile.Parse(contents);
            // Store is never called with an empty file, so the context keeps its previous file.
            if (languageFile.IsEmpty())
            {
                return false;
            }
            Store(languageFile);
            return true;
        }
    }
}
