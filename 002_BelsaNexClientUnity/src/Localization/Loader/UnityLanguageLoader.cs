/*
 * Loads language files for Unity, with the persistent data directory as the primary source and
 * Unity Resources in place of a secondary directory. Synchronous loading keeps the base class's
 * fallback of trying the requested version and then the default version. Asynchronous loading
 * splits by file type: server files are read from disk and parsed on a thread-pool worker. Client
 * files are fetched as TextAssets, either through the given async resource loader or directly from
 * Resources, and only their parsing is handed to a worker. Whenever queueing to the thread pool
 * fails, the same work runs on the calling thread.
 */
using System.IO;
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientUnity.Common;
using UnityEngine;
using System.Threading;
using Path = System.IO.Path;

namespace BelsaNex.ClientUnity.Localization.Loader
{
    public class UnityLanguageLoader : DefaultLanguageLoader
    {
        private UnityAsyncResourceLoader unityResourceLoader;

        public UnityLanguageLoader(UnityAsyncResourceLoader unityResourceLoader, string persistentDataPath) :
                base(persistentDataPath)
        {
            this.unityResourceLoader = unityResourceLoader;
        }

        public override void LoadLanguage(LanguageLoadRequest request)
        {
            var langContext = LanguageContext.Instance;

            if (LoadLanguageFile(request))
            {
                request.SetState(LanguageFileState.Loaded);
            }
            else
            {
                var defaultVersionInfo = LanguageContext.Instance.GetDefaultVersionInfo();
                request.SetVersionInformation(defaultVersionInfo);

                if (LoadLanguageFile(request))
                {
                    request.SetState(LanguageFileState.Loaded);
                }
                else
                {
                    request.SetState(LanguageFileState.Failed);
                }
            }
        }

        public override void LoadLanguageAsync(LanguageLoadRequest request)
        {
            var context = LanguageContext.Instance;

            // Returns without changing the request's state when the language code or the context
            // is missing.
            if (request.GetVersionInformation().languageCode == null || context == null)
            {
                FrameworkLogger.Error("Missing context or language code");
                return;
            }

            if (request.GetFileType() == LanguageFileType.Server)
            {
                if (!ThreadPool.QueueUserWorkItem(LoadServerFile, request))
                {
                    LoadServerFile(request);
                }
            }
            else
            {
                LoadClientFileAsync(request);
            }
        }

        /// <summary>
        /// Reads only the primary file. Unlike LoadLanguageFile, it neither checks for an already
        /// loaded version nor falls back to Resources or the default version.
        /// </summary>
        private void LoadServerFile(object state)
        {
            LanguageLoadRequest request = (LanguageLoadRequest) state;

            var text = LoadPrimaryFile(request.GetFileName());

            if (text == null)
            {
                request.SetState(LanguageFileState.Failed);
                return;
            }

            request.CreateLanguageFile().ParseFast(text);
            request.SetState(LanguageFileState.Loaded);
        }

        /// <summary>
        /// The text is copied out of the asset and the asset is unloaded on the calling thread,
        /// since Unity's Resources API is meant for the main thread; only the parse goes to the
        /// worker. With no async loader, Resources.Load blocks the calling thread.
        /// </summary>
        private void LoadClientFileAsync(LanguageLoadRequest request)
        {
            if (unityResourceLoader != null)
            {
                unityResourceLoader.LoadResourceAsync<TextAsset>(request.GetFileName(),
                    (asset) => OnClientResourcesLoaded(request, asset));
            }
            else
            {
                var textAsset = Resources.Load<TextAsset>(request.GetFileName());
                var text = textAsset != null ? textAsset.text : null;

                if (text == null)
                {
                    request.SetState(LanguageFileState.Failed);
                    return;
                }

                request.SetText(text);
                Resources.UnloadAsset(textAsset);

                if (!ThreadPool.QueueUserWorkItem(ParseClientFileAsync, request))
                {
                    ParseClientFileAsync(request);
                }
            }
        }

        private void LoadClientFile(LanguageLoadRequest request)
        {
            var textAsset = Resources.Load<TextAsset>(request.GetFileName());

            if (textAsset != null)
            {
                var text = textAsset.text;
            }

            Resources.UnloadAsset(textAsset);
        }

        /// <summary>
        /// Callback for the async resource loader; a null asset or null text marks the request
        /// Failed.
        /// </summary>
        private void OnClientResourcesLoaded(LanguageLoadRequest request, TextAsset asset)
        {
            var text = asset != null ? asset.text : null;

            if (text == null)
            {
                request.SetState(LanguageFileState.Failed);
                return;
            }

            request.SetText(text);
            Resources.UnloadAsset(asset);

            if (!ThreadPool.QueueUserWorkItem(ParseClientFileAsync, request))
            {
                ParseClientFileAsync(request);
            }
        }

        /// <summary>
        /// Parses the text stored by SetText into a new language file and marks the request Loaded;
        /// no emptiness check is made here.
        /// </summary>
        private void ParseClientFileAsync(object state)
        {
            var request = (LanguageLoadRequest) state;

            request.CreateLanguageFile().ParseFast(request.GetText());
            request.SetState(LanguageFileState.Loaded);
        }

        /// <summary>
        /// Treats fileName as a Resources path without the .json extension, unloads the asset after
        /// reading its text, and returns null when no asset exists.
        /// </summary>
        protected override string LoadSecondaryFile(string fileName)
        {
            var textAsset = Resources.Load<TextAsset>(fileName);
            var text = textAsset != null ? textAsset.text : null;
            if (textAsset != null)
            {
                Resources.UnloadAsset(textAsset);
            }
            return text;
        }
    }
}
