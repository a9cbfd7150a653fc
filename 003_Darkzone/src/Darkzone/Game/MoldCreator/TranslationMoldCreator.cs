/*
 * Handles translations: the base constructor gets the key "translation", Create returns an empty
 * TranslationMold, and Convert casts a mold through TranslationMold to Translation as game data
 * for callers.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using System;

namespace BelsaNex.ClientUnity.Data
{
    public class TranslationMoldCreator : MoldCreator<TranslationMold>
    {
        public TranslationMoldCreator() : base("translation") { }
        public override TranslationMold Create() { return new TranslationMold(); }
        public override GameData Convert(JsonGameMold mold) { return (Translation)(TranslationMold)mold; }
        public override Type GetMoldClassType() { return typeof(TranslationMold); }
    }
}
