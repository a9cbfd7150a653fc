namespace BelsaNex.ClientUnity.Localization
{
    /// <summary>
    /// Names one language file: its language code and the version of the language data. Two infos
    /// are equal when both match.
    /// </summary>
    public class LanguageVersionInfo
    {
        public static readonly LanguageVersionInfo DefaultParams = new LanguageVersionInfo("en-US", 0);

        public readonly string languageCode;
        public readonly int version;

        public LanguageVersionInfo(string languageCode, int version)
        {
            this.languageCode = languageCode;
            this.version = version;
        }

        public override bool Equals(object obj)
        {
            var other = obj as LanguageVersionInfo;
            if (other == null)
            {
                return false;
            }

            return version == other.version && string.Equals(languageCode, other.languageCode);
        }

        public override int GetHashCode()
        {
            return (languageCode != null ? languageCode.GetHashCode() : 0) ^ version;
        }

        public override string ToString()
        {
            return languageCode + " v" + version;
        }
    }
}
