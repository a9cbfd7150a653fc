/*
 * Client model of one chat message, filled field by field from a ChatMold, including its
 * translations. The mold's numeric display value is cast to ChatDisplayType. Static helpers check
 * outgoing content in a set order: non-null first, then a length from 1 to ContentMaxLength, then
 * no control characters. GetContentForLanguage hands the message to ChatLanguageUtils to pick the
 * text for a language.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Utils;

namespace MeltaTro.Data {
    public class Chat : GameData, IMessage {
        /// <summary>
        /// Public, static and not readonly, so any code can change the limit that
        /// IsContentLengthValid applies to every message.
        /// </summary>
        public static int ContentMaxLength = 200;

        public List<Translation> translations;

        public Chat(string type, string subtype) : base(type, subtype) {
            this.translations = new List<Translation>();
        }

        public Chat(ChatMold mold) : this(mold.type, mold.subtype) {
            this.SenderName = mold.sender_name;
            this.AllianceTag = mold.alliance_tag;
            this.AllianceRankSubtype = mold.alliance_rank_subtype;
            this.Id = mold.id;
            // Cast without a range check, so a number with no named member still becomes a
            // ChatDisplayType value.
            this.Display = (ChatDisplayType) mold.display;
            this.Icon = mold.icon;
            this.VipLevel = mold.vip_level;
            this.Sender = mold.sender;
            this.SentTime = mold.sent_ts;
            CopyArrayToList(mold.translations, translations);
            this.Content = mold.content;
            this.Language = mold.language;
            this.TitleSubtype = mold.title_subtype;
        }

        public string SenderName {
            get; set;
        }

        public string AllianceTag {
            get; set;
        }

        public string AllianceRankSubtype {
            get; set;
        }

        public long Id {
            get; set;
        }

        public ChatDisplayType Display {
            get; set;
        }

        public int Icon {
            get; set;
        }

        public int VipLevel {
            get; set;
        }

        public long Sender {
            get; set;
        }

        public long SentTime {
            get; set;
        }

        /// <summary>
        /// Returns the live list, so callers that add or remove translations change this message.
        /// </summary>
        public List<Translation> Translations {
            get {
                return this.translations;
            }
        }

        public string Content {
            get; set;
        }

        public string Language {
            get; set;
        }

        public string TitleSubtype {
            get; set;
        }

        public static explicit operator Chat(ChatMold mold) {
            if (mold == null) {
                return null;
            }
            return new Chat(mold);
        }

        /// <summary>
        /// The null check must come first, because IsContentLengthValid reads Length without
        /// checking for null. For example, "hi" passes, while a 201-character string fails on
        /// length before the control-character scan runs.
        /// </summary>
        public static bool IsContentValid(string content) {
            if (content == null) {
                return false;
            }
            if (!IsContentLengthValid(content)) {
                return false;
            }
            if (StringUtils.ContainsControlCharacters(content)) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The bounds are inclusive: with the default 200, lengths 1 through 200 pass and lengths 0
        /// and 201 fail. Length counts UTF-16 code units, so a character outside the Basic
        /// Multilingual Plane counts as two.
        /// </summary>
        public static bool IsContentLengthValid(string chat) {
            if (chat.Length == 0) {
                return false;
            }
            if (chat.Length > ContentMaxLength) {
                return false;
            }
            return true;
        }

        public string GetContentForLanguage(string language) {
            return ChatLanguageUtils.GetContentForLanguage(language, this);
        }
    }
}
