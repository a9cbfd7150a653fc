/*
 * Declares a byte-backed chat display type with explicit values 0 to 3. Also declares a message
 * contract with sender, send time, content, language and translations, plus a content lookup by
 * language.
 */
using System.Collections.Generic;
using Darkzone.Game.Data.Json;

namespace Darkzone.Game.Data
{
    /**
    * Global Chat display type
    */
    public enum ChatDisplayType : byte
    {
        Regular = 0,
        Alert = 1,
        System = 2,
        Admin = 3
    }

    public interface IMessage
    {
        long Sender { get; set; }
        long SentTime { get; set; }
        string Content { get; set; }
        string Language { get; set; }
        List<Translation> Translations { get; }

        string GetContentForLanguage(string language);
    }
}
