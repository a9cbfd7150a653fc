/*
 * Tracks one language file load: the file type, version info, fallback and async flags, the loaded
 * text and the LanguageFile built from it. State starts Unloaded, and each SetState call passes
 * OnFileStateChanged with this request to MessageQueue.Invoke. File names combine a prefix chosen
 * by file type with the version's language code.
 */
using System;
using BelsaNex.ClientFramework.Threading.Messaging;
using UnityEngine;

namespace BelsaNex.ClientUnity.Localization.Loader
{
    public class LanguageLoadRequest
    {
        private readonly LanguageFileType fileType;
        private readonly bool allowFallback;

        private LanguageVersionInfo languageVersionInfo;
        /// <summary>
        /// Set to Unloaded in the constructor and afterwards changed only through SetState, so
        /// every later change goes with an OnFileStateChanged notification.
        /// </summary>
        private LanguageFileState state;
        private string text;
        /// <summary>
        /// Null until CreateLanguageFile builds it or SetExistingLanguageFile supplies one.
        /// </summary>
        private LanguageFile languageFile;
        private bool asyncRequest;

        public event EventHandler OnFileStateChanged;

        public LanguageLoadRequest(LanguageFileType fileType, LanguageVersionInfo languageVersionInfo, bool allowFallback = true)
        {
            this.fileType = fileType;
            this.languageVersionInfo = languageVersionInfo;
            this.allowFallback = allowFallback;

            state = LanguageFileState.Unloaded;
        }

        public void SetAsyncRequest(bool asyncRequest)
        {
            this.asyncRequest = asyncRequest;
        }

        public bool IsAsyncRequest()
        {
            return asyncRequest;
        }

        public bool IsFallbackAllowed()
        {
            return allowFallback;
        }

        public LanguageFileType GetFileType()
        {
            return fileType;
        }

        public LanguageVersionInfo GetVersionInformation()
        {
            return languageVersionInfo;
        }

        public void SetVersionInformation(LanguageVersionInfo languageVersionInfo)
        {
            this.languageVersionInfo = languageVersionInfo;
            // Keeps an already built LanguageFile in step with the new version; if none exists
            // yet, a later CreateLanguageFile call builds it from this info.
            if(languageFile != null)
            {
                languageFile.SetVersionInfo(languageVersionInfo);
            }
        }

        public string GetFileName()
        {
            return GetFileName(languageVersionInfo);
        }

        public LanguageFileState GetState()
        {
            return state;
        }

        public void SetState(LanguageFileState state)
        {
            // Assigned before notifying, so a handler that calls GetState sees the new value.
            this.state = state;

            MessageQueue.Invoke(OnFileStateChanged, this);
        }

        public string GetText()
        {
            return text;
        }

        public void SetText(string text)
        {
            this.text = text;
        }

        public LanguageFile CreateLanguageFile()
        {
            // Repeat calls return the same instance, including one supplied by
            // SetExistingLanguageFile.
            if(languageFile == null)
            {
                languageFile = new LanguageFile(languageVersionInfo);
            }
            return languageFile;
        }

        public LanguageFile GetLanguageFile()
        {
            return languageFile;
        }

        public void SetExistingLanguageFile(LanguageFile languageFile)
        {
            this.languageFile = languageFile;
        }

        protected string GetFileName(LanguageVersionInfo versionInfo)
        {
            // Example: with languageCode "de", Server gives "de", Client gives
            // ClientFilenamePrefix followed by "de", and ClientInit puts InitLanguagePrefix
            // between the two; any other type yields null.
            switch (fileType)
            {
                case LanguageFileType.ClientInit:
                    return GetFileNameWithPrefix(LanguageUtils.ClientFilenamePrefix + LanguageUtils.InitLanguagePrefix, languageVersionInfo);
                case LanguageFileType.Client:
                    return GetFileNameWithPrefix(LanguageUtils.ClientFilenamePrefix, languageVersionInfo);
                case LanguageFileType.Server:
                    return GetFileNameWithPrefix(null, languageVersionInfo);
                default:
                    return null;
            }
        }

        protected string GetFileNameWithPrefix(string languageFilePrefix, LanguageVersionInfo version)
        {
            // A null or empty prefix yields the bare language code.
            if(!string.IsNullOrEmpty(languageFilePrefix))
            {
                return languageFilePrefix + version.languageCode;
            }
            return version.languageCode;
        }
    }
}
