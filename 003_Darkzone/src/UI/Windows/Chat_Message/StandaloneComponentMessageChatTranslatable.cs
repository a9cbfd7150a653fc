/*
 * The translatable counterpart of the standalone chat entry. It also skips the base OnEnable and
 * random-colour Init, and stamps a 24-hour sent time after the base content is set. For regular
 * chats the text goes through GetChatContent with the wrapper, so the original-or-translated
 * choice applies. The title extension beside the name is the alliance tag in realm chat and the
 * sender's rank name in alliance chat.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows.Chat_Message
{
    public class StandaloneComponentMessageChatTranslatable : ComponentMessageChatTranslatable
    {
        public Text titleExtraText;

        public Image titleSeparatorImage;

        public override void OnEnable()
        {
            // Do nothing. OnEnable is extended by chatwrapper (ChatExtension), who sets its variables
            // before calling base.onEnable(); clearing it will cause all components to be disabled.
        }

        protected override void Init()
        {
            // Not random-color enabled
        }

        protected override void SetChatContent(ChatWrapper chatWrapper, ChatRoomType roomType)
        {
            base.SetChatContent(chatWrapper, roomType);
            // The time label is overwritten after the base has set the content, and is formatted
            // for the current player's language.
            timeLabelText.text = TimeUtils.Short24HourTimeDisplay(chatWrapper.chat.SentTime, Player.GetCurrentPlayer().Language);
        }

        protected override void SetRegularContent(Chat chat)
        {
            // Reads the text through the wrapper rather than chat.Content, so the
            // original-or-translated choice is respected.
            SetContentText(GetChatContent(chatWrapper));
            SetSprite(chat.Sender, chat.Icon);
            SetTitleText(Player.GetDisplayName(chat.SenderName));
            SetTitle(chat.TitleSubtype);

            // Both fields must be assigned before the extension is shown; a null extension hides
            // both the text and the separator together.
            if (CheckObject(titleExtraText, "titleExtensionText") && CheckObject(titleSeparatorImage, "titleSeparatorImage")) {
                var roomTypeExtensionName = GetChatNameExtension(chat, roomType);
                if (roomTypeExtensionName != null)
                {
                    titleExtraText.gameObject.SetActive(true);
                    titleExtraText.text = roomTypeExtensionName;
                    titleSeparatorImage.gameObject.SetActive(true);
                }
                else
                {
                    titleExtraText.gameObject.SetActive(false);
                    titleSeparatorImage.gameObject.SetActive(false);
                }
            }
        }

        private bool CheckObject(Component component, string fieldName)
        {
            if (component == null)
            {
                LogUtils.LogError("component [field=" + fieldName + "] is not set!");
                return false;
            }

            return true;
        }

        /// <summary>
        /// The chat's alliance tag comes first. For the player's own chats that lack a tag, the
        /// current alliance tag is used; otherwise the result is null.
        /// </summary>
        protected override string GetRealmNameExtension(Chat chat)
        {
            if (!string.IsNullOrEmpty(chat.AllianceTag))
            {
                return chat.AllianceTag;
            }
            else
            {
                Player currentPlayer = Player.GetCurrentPlayer();

                if (chat.Sender == currentPlayer.UniqueId && currentPlayer.allianceUID.HasUniqueId())
                {
                    return currentPlayer.NetworkAlliance.Tag;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the localized rank name, or null when the subtype is empty or has no mold.
        /// </summary>
        protected override string GetAllianceNameExtension(Chat chat)
        {
            if (!string.IsNullOrEmpty(chat.AllianceRankSubtype))
            {
                AllianceRankMold rankMold = MoldManager.Get().GetMold<AllianceRankMold>(chat.AllianceRankSubtype);
                if (rankMold != null)
                {
                    return LanguageContext.GetServerLanguageEntry(rankMold.name);
                }
            }

            return null;
        }
    }
}
