/*
 * Styles a chat entry for the standalone layout. It skips the base OnEnable and random-colour
 * Init. It stamps a 24-hour sent time after the base content is set. Title colours come from the
 * source type, falling back to the room type. Regular entries show the raw content, the sender's
 * sprite, name and title, plus an optional extension beside the title. The realm extension is the
 * alliance tag and the alliance extension is the sender's rank name.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows.Chat_Message
{
    /// <summary>
    /// This class is responsible for setting the appearance of a Standalone Chat Message.
    /// </summary>
    public class StandaloneComponentMessageChat : ComponentMessageChat
    {
        public Text titleExtraText;

        public Image titleSeparatorImage;

        /// <summary>
        /// Fixed title colours used for player-sourced and system-sourced entries.
        /// </summary>
        public static readonly Color PlayerColour = ColorExtensions.FromRGBHex(0xD0C0FF);
        public static readonly Color SystemColour = ColorExtensions.FromRGBHex(0x6FE29A);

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

        protected override void DecideTitleTextColour(SourceType sourceType)
        {
            switch (sourceType)
            {
                case SourceType.Player:
                    {
                        titleText.color = PlayerColour;
                        break;
                    }
                case SourceType.System:
                    {
                        titleText.color = SystemColour;
                        break;
                    }
                // Other source types are coloured by room type; room types other than Realm and
                // Alliance leave the colour unchanged.
                default:
                    {
                        switch (roomType)
                        {
                            case ChatRoomType.Realm:
                                {
                                    titleText.color = TextUtils.secondary2Color;
                                    break;
                                }
                            case ChatRoomType.Alliance:
                                {
                                    titleText.color = TextUtils.friendlyColor;
                                    break;
                                }
                        }
                        break;
                    }
            }
        }

        protected override void SetRegularContent(Chat chat)
        {
            // Shows the raw chat content, with no translation step.
            SetContentText(chat.Content);
            SetSprite(chat.Sender, chat.Icon);
            SetTitleText(Player.GetDisplayName(chat.SenderName));
            SetTitle(chat.TitleSubtype);

            // Both fields must be assigned before the extension is shown. Because &&
            // short-circuits, only the first missing field is logged.
            if (CheckObject(titleExtraText, "titleExtensionText") && CheckObject(titleSeparatorImage, "titleSeparatorImage"))
            {
                var roomTypeExtensionName = GetChatNameExtension(chat, roomType);

                // A null extension hides both the extra text and the separator, so neither appears
                // alone.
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

        /// <summary>
        /// Returns whether the component is assigned, and logs the given field name when it is not.
        /// </summary>
        private bool CheckObject(Component component, string fieldName)
        {
            if (component == null)
            {
                LogUtils.LogError("component [field=" + fieldName + "] is not set!");
                return false;
            }

            return true;
        }

        protected override string GetRealmNameExtension(Chat chat)
        {
            // The chat's own alliance tag comes first. For the player's own chats that lack a tag,
            // the current alliance tag is used; otherwise there is no extension.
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

        protected override string GetAllianceNameExtension(Chat chat)
        {
            // Returns the localized rank name, or null when the subtype is empty or has no mold.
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
