/*
 * Game data entry holding translated text and its language, alongside type and subtype; the mold
 * constructor copies all four fields from the mold.
 */
namespace Darkzone.Game.Data
{
	public class Translation : BelsaNex.ClientUnity.Data.GameData
	{
        public Translation(string type, string subtype) : base(type, subtype)
        {
        }

        public Translation(Darkzone.Game.Data.Json.TranslationMold mold) : this(mold.type, mold.subtype)
        {
            Content = mold.content;
            Language = mold.language;
        }

        public string Content
        {
            get;
            set;
        }

        public string Language
        {
            get;
            set;
        }
    }
}
