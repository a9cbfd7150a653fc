using System;
using System.Collections.Generic;
using System.Reflection;
using BelsaNex.ClientUnity.Localization.Loader;
using BelsaNex.ClientUnity.Localization.Translate;

namespace BelsaNex.ClientUnity.Localization
{
    /// <summary>
    /// Holds the loaded language files: the init and client files answer script and GUI keys, the
    /// server file answers the names the server sends. A script key no file holds is answered by
    /// the default text of its Translate attribute. Load requests report back on the main thread
    /// through the message queue.
    /// </summary>
    public class LanguageContext
    {
        private static readonly LanguageContext instance = new LanguageContext();

        public static LanguageContext Instance
        {
            get => instance;
        }

        public ILanguageLoader LanguageLoader { get; set; }

        /// <summary>
        /// Raised after a language file was loaded, so shown text can be translated again.
        /// </summary>
        public event EventHandler ReloadLanguage;

        /// <summary>
        /// Raised with the LanguageLoadRequest as sender when a load request ends.
        /// </summary>
        public event EventHandler OnLanguageRequestSuccess;
        public event EventHandler OnLanguageRequestFailure;

        private readonly List<LanguageLoadRequest> loadRequests = new List<LanguageLoadRequest>();
        private readonly object defaultTextsLock = new object();
        private Dictionary<string, string> defaultTexts;

        private LanguageFile initLanguage;
        private LanguageFile clientLanguage;
        private LanguageFile serverLanguage;
        private string defaultLanguageCode = LanguageVersionInfo.DefaultParams.languageCode;

        public static string GetScriptLanguageEntry(string key)
        {
            string entry = GetScriptLanguageEntry(key, instance.GetDefaultText(key));
            return entry ?? key;
        }

        /// <summary>
        /// When neither the client nor the init file holds the key, its Translate default stands in for
        /// the client file's text; defaultValue is returned when there is none.
        /// </summary>
        public static string GetScriptLanguageEntry(string key, string defaultValue)
        {
            return instance.GetClientEntry(key) ?? instance.GetDefaultText(key) ?? defaultValue;
        }

        /// <summary>
        /// Null when the key is missing, so a caller can wait for ReloadLanguage.
        /// </summary>
        public static string GetGuiLanguageEntry(string key)
        {
            return instance.GetClientEntry(key);
        }

        public static string GetGuiLanguageEntry(string key, string defaultValue)
        {
            return instance.GetClientEntry(key) ?? defaultValue;
        }

        public static string GetServerLanguageEntry(string key)
        {
            LanguageFile file = instance.serverLanguage;
            return file != null ? file.GetEntry(key) : null;
        }

        private string GetClientEntry(string key)
        {
            LanguageFile client = clientLanguage;
            string entry = client != null ? client.GetEntry(key) : null;
            if (entry == null && initLanguage != null)
            {
                entry = initLanguage.GetEntry(key);
            }

            return entry;
        }

        /// <summary>
        /// The Translate default of key. The fields are read once, from the static fields of every
        /// type of the game's assembly.
        /// </summary>
        public string GetDefaultText(string key)
        {
            if (key == null)
            {
                return null;
            }

            lock (defaultTextsLock)
            {
                if (defaultTexts == null)
                {
                    defaultTexts = ReadDefaultTexts(typeof(LanguageContext).Assembly);
                }
            }

            string text;
            defaultTexts.TryGetValue(key, out text);
            return text;
        }

        private static Dictionary<string, string> ReadDefaultTexts(Assembly assembly)
        {
            var texts = new Dictionary<string, string>(StringComparer.Ordinal);
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types;
            }

            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (Type type in types)
            {
                if (type == null || type.ContainsGenericParameters)
                {
                    continue;
                }

                foreach (FieldInfo field in type.GetFields(flags))
                {
                    if (field.FieldType != typeof(string))
                    {
                        continue;
                    }

                    var attribute = field.GetCustomAttribute<TranslateAttribute>();
                    if (attribute == null)
                    {
                        continue;
                    }

                    try
                    {
                        var key = (string)(field.IsLiteral ? field.GetRawConstantValue() : field.GetValue(null));
                        if (key != null && !texts.ContainsKey(key))
                        {
                            texts.Add(key, attribute.text);
                        }
                    }
                    catch (Exception e)
                    {
                        LogUtils.LogWarning("Unable to read translation key " + type + "." + field.Name + ": " + e.Message);
                    }
                }
            }

            return texts;
        }

        public void SetDefaultLanguageCode(string languageCode)
        {
            defaultLanguageCode = languageCode;
        }

        public string GetDefaultLanguageCode()
        {
            return defaultLanguageCode;
        }

        /// <summary>
        /// The default language at version 0, the version of the files shipped with the client.
        /// </summary>
        public LanguageVersionInfo GetDefaultVersionInfo()
        {
            return new LanguageVersionInfo(defaultLanguageCode, 0);
        }

        public LanguageFile GetLanguageFile(LanguageFileType fileType)
        {
            switch (fileType)
            {
                case LanguageFileType.ClientInit:
                    return initLanguage;
                case LanguageFileType.Client:
                    return clientLanguage;
                case LanguageFileType.Server:
                    return serverLanguage;
                default:
                    return null;
            }
        }

        public LanguageFile GetClientLanguage()
        {
            return clientLanguage;
        }

        public LanguageFile GetServerLanguage()
        {
            return serverLanguage;
        }

        public void SetInitLanguage(LanguageFile file)
        {
            initLanguage = file;
        }

        public void SetClientLanguage(LanguageFile file)
        {
            clientLanguage = file;
        }

        public void SetServerLanguage(LanguageFile file)
        {
            serverLanguage = file;
        }

        public bool HasClientLanguageLoaded()
        {
            return clientLanguage != null;
        }

        public bool HasInitLanguageLoaded()
        {
            return initLanguage != null;
        }

        public void UnloadLanguages()
        {
            ClearLoadRequests();
            initLanguage = null;
            clientLanguage = null;
            serverLanguage = null;
        }

        /// <summary>
        /// False when there is no loader to hand the request to. Otherwise the request ends with
        /// OnLanguageRequestSuccess, after its file is stored, or OnLanguageRequestFailure.
        /// </summary>
        public bool LoadLanguageFileAsync(LanguageLoadRequest request)
        {
            ILanguageLoader loader = LanguageLoader;
            if (loader == null || request == null)
            {
                LogUtils.LogError("No language loader set, unable to load the language");
                return false;
            }

            lock (loadRequests)
            {
                loadRequests.Add(request);
            }

            request.OnFileStateChanged += OnFileStateChanged;
            request.SetAsyncRequest(true);
            loader.LoadLanguageAsync(request);
            return true;
        }

        /// <summary>
        /// Pending requests are dropped; whatever they report later is ignored.
        /// </summary>
        public void ClearLoadRequests()
        {
            lock (loadRequests)
            {
                foreach (LanguageLoadRequest request in loadRequests)
                {
                    request.OnFileStateChanged -= OnFileStateChanged;
                }

                loadRequests.Clear();
            }
        }

        private void OnFileStateChanged(object sender, EventArgs e)
        {
            var request = (LanguageLoadRequest)sender;
            LanguageFileState state = request.GetState();
            if (state != LanguageFileState.Loaded && state != LanguageFileState.Failed && state != LanguageFileState.Cancelled)
            {
                return;
            }

            // A request reports once: its first end state removes it.
            lock (loadRequests)
            {
                if (!loadRequests.Remove(request))
                {
                    return;
                }
            }

            request.OnFileStateChanged -= OnFileStateChanged;

            if (state == LanguageFileState.Loaded)
            {
                // No file on the request means the loader found this version already held.
                LanguageFile file = request.GetLanguageFile();
                if (file != null)
                {
                    StoreLanguageFile(request.GetFileType(), file);
                }

                if (OnLanguageRequestSuccess != null)
                {
                    OnLanguageRequestSuccess(request, EventArgs.Empty);
                }

                if (ReloadLanguage != null)
                {
                    ReloadLanguage(this, EventArgs.Empty);
                }
            }
            else if (state == LanguageFileState.Failed && OnLanguageRequestFailure != null)
            {
                OnLanguageRequestFailure(request, EventArgs.Empty);
            }
        }

        private void StoreLanguageFile(LanguageFileType fileType, LanguageFile file)
        {
            switch (fileType)
            {
                case LanguageFileType.ClientInit:
                    initLanguage = file;
                    break;
                case LanguageFileType.Client:
                    clientLanguage = file;
                    break;
                case LanguageFileType.Server:
                    serverLanguage = file;
                    break;
            }
        }
    }
}
