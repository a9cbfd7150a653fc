/*
 * Loads a language JSON file by name from a primary directory and then a secondary one, and marks
 * the request Loaded or Failed. When the requested version cannot be loaded, the request is
 * switched to the language context's default version and tried once more. The async entry point
 * simply runs this same synchronous path.
 */
using System.IO;
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Common;
using UnityEngine;
using Path = System.IO.Path;

namespace BelsaNex.ClientUnity.Localization.Loader
{
    public class DefaultLanguageLoader : AbstractLanguageLoader
    {
        protected readonly string primaryPath;
        protected readonly string secondaryPath;

        /// <summary>
        /// secondaryPath defaults to null, and then only the primary directory is searched.
        /// </summary>
        public DefaultLanguageLoader(string primaryPath, string secondaryPath = null)
        {
            this.primaryPath = primaryPath;
            this.secondaryPath = secondaryPath;
        }

        public override void LoadLanguageAsync(LanguageLoadRequest request)
        {
            LoadLanguage(request);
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

        /// <summary>
        /// Returns true without reading when the context already holds a file of this type with an
        /// equal version. An empty primary read falls back to the secondary path. The file is
        /// accepted only if parsing leaves it non-empty.
        /// </summary>
        protected bool LoadLanguageFile(LanguageLoadRequest request)
        {
            var existing = LanguageContext.Instance.GetLanguageFile(request.GetFileType());
            var info = request.GetVersionInformation();
            var fileName = request.GetFileName();

            if (existing != null && existing.version.Equals(info))
            {
                return true;
            }


            var text = LoadPrimaryFile(fileName);

            if (string.IsNullOrEmpty(text))
            {
                text = LoadSecondaryFile(fileName);
            }

            if (text == null)
            {
                return false;
            }

            var load = request.CreateLanguageFile();

            load.ParseFast(text);

            if (load.IsEmpty())
            {
                return false;
            }

            return true;
        }

        protected override string LoadPrimaryFile(string fileName)
        {
            if (primaryPath == null)
            {
                return null;
            }

            // With primaryPath "lang" and fileName "en", the file read is en.json inside lang; a
            // null directory gives null without touching the disk.
            var path = Path.Combine(primaryPath, fileName + ".json");

            return FileUtils.ReadTextFile(path);
        }

        protected override string LoadSecondaryFile(string fileName)
        {
            if (secondaryPath == null)
            {
                return null;
            }

            var path = Path.Combine(secondaryPath, fileName + ".json");

            return FileUtils.ReadTextFile(path);
        }
    }
}
