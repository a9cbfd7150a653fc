/*
 * Chat message data built from a MessageMold: the mold constructor copies each field and its
 * translations array into the list, and the explicit cast maps a null mold to null. Localized
 * content is delegated to ChatLanguageUtils with this message.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using LitJson;

namespace MeltaTro.Data
{
	public class Message : GameData, IMessage
	{
		public string Content { get; set; }
		public string Language { get; set; }
		public long Sender { get; set; }
		public long Target { get; set; }
		public long SentTime { get; set; }
		public List<Translation> translations;
		public List<Translation> Translations { get => translations; }
		public bool Read { get; set; }

		public Message(string type, string subtype) : base(type, subtype)
		{
			// The mold constructor chains here first, so this list exists before CopyArrayToList
			// fills it.
			translations = new List<Translation>();
		}

		public Message(MessageMold mold) : this(mold.type, mold.subtype)
		{
			Content = mold.content;
			Language = mold.language;
			Sender = mold.sender;
			Target = mold.target;
			SentTime = mold.sent_ts;
			CopyArrayToList(mold.translations, translations);
			Read = mold.read;
		}
		
		public static explicit operator Message(MessageMold mold)
		{
			if (mold == null)
			{
				return null;
			}
			else
			{
				return new Message(mold);
			}
		}

		public string GetContentForLanguage(string language)
		{
			return ChatLanguageUtils.GetContentForLanguage(language, this);
		}
	}
}
