/*
 * Describes a message by sender, send time, content and language, with its translations and a
 * lookup that returns the content for a requested language.
 */
using System.Collections.Generic;

namespace MeltaTro.Data
{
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
