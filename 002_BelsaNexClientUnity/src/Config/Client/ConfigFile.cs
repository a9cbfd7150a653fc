using System;
using BelsaNex.ClientFramework.Utils;
using LitJson;

namespace BelsaNex.ClientUnity.Config.Client
{
    /// <summary>
    /// The client's saved settings, a JSON file in the data store: the app version and the
    /// versions of the data files it last downloaded, the chosen language and the login details.
    /// A data file's version is the folder its URI names it in, e.g. ".../files/12/molds.gz" gives "12".
    /// </summary>
    public class ConfigFile
    {
        public const string ConfigFileName = "config.json";

        public string AppVersion { get; set; }
        public string SchemaVersion { get; set; }
        public string MoldVersion { get; set; }
        public string LanguageVersion { get; set; }
        public string Language { get; set; }
        public string Hwid { get; set; }
        public string Key { get; set; }

        public void SetLanguage(string language)
        {
            Language = language;
        }

        public int GetSchemaVersionNumber()
        {
            return GetVersionNumber(SchemaVersion);
        }

        public int GetMoldVersionNumber()
        {
            return GetVersionNumber(MoldVersion);
        }

        public int GetLanguageVersionNumber()
        {
            return GetVersionNumber(LanguageVersion);
        }

        /// <summary>
        /// 0 for a missing or non-numeric version.
        /// </summary>
        private static int GetVersionNumber(string version)
        {
            int number;
            return int.TryParse(version, out number) ? number : 0;
        }

        /// <summary>
        /// Null when the URI carries no version.
        /// </summary>
        public static string GetJsonVersionString(string uri)
        {
            Uri safeUri = FileUtils.GetSafeUri(uri);
            if (safeUri == null)
            {
                return null;
            }

            string[] segments = safeUri.Segments;
            if (segments.Length < 3)
            {
                return null;
            }

            string version = segments[segments.Length - 2].TrimEnd('/');
            return version.Length > 0 ? Uri.UnescapeDataString(version) : null;
        }

        /// <summary>
        /// Null when the file is missing or not valid.
        /// </summary>
        public static ConfigFile Load(string path)
        {
            string text = FileUtils.ReadTextFile(path);
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            JsonData data = JsonUtils.ConvertToJsonData(text);
            if (data == null || !data.IsObject)
            {
                LogUtils.LogWarning("Invalid config file " + path);
                return null;
            }

            return new ConfigFile
            {
                AppVersion = data.GetPropertyString("app_version"),
                SchemaVersion = data.GetPropertyString("schema_version"),
                MoldVersion = data.GetPropertyString("mold_version"),
                LanguageVersion = data.GetPropertyString("language_version"),
                Language = data.GetPropertyString("language"),
                Hwid = data.GetPropertyString("hwid"),
                Key = data.GetPropertyString("key"),
            };
        }

        public static bool Save(ConfigFile configFile, string path)
        {
            if (configFile == null || path == null)
            {
                return false;
            }

            var data = new JsonData();
            data["app_version"] = configFile.AppVersion;
            data["schema_version"] = configFile.SchemaVersion;
            data["mold_version"] = configFile.MoldVersion;
            data["language_version"] = configFile.LanguageVersion;
            data["language"] = configFile.Language;
            data["hwid"] = configFile.Hwid;
            data["key"] = configFile.Key;
            return FileUtils.Save(FileUtils.GetBytes(data.ToJson()), path);
        }
    }
}
