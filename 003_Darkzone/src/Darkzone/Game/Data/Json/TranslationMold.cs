/*
 * Holds one translated text, made of content and language strings that OnParseKey reads from their
 * keys. ChatMold and MessageMold each keep an array of these molds. DoClone copies both strings,
 * and Convert returns a Translation through the explicit cast, which yields null only for a null
 * mold.
 */
using BelsaNex.ClientUnity.Data;
using LitJson;

namespace Darkzone.Game.Data.Json
{
    public class TranslationMold : JsonGameMold
    {
        public string content;
        public string language;

        public TranslationMold()
            : base("translation")
        {
            
        }

        public override JsonGameMold CloneNew()
        {
            return new TranslationMold();
        }

        protected override object DoClone()
        {
            var clone = new TranslationMold();
            clone.content = content;
            clone.language = language;
            return clone;
        }

        public override GameData Convert()
        {
            return (Translation)this;
        }

        public static explicit operator Translation(TranslationMold mold)
        {
            if(mold == null)
            {
                return null;
            }

            return new Translation(mold);
        }

        protected override void OnParseKey(string key, JsonData value)
        {
            switch(key)
            {
                case "content":
                    content = (string)value;
                    break;
                case "language":
                    language = (string)value;
                    break;
            }
        }
    }
}
