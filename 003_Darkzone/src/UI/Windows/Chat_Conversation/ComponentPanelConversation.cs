/*
 * Shows one conversation as a row in a list. SetConversation stores the conversation and fills in
 * the name, portrait, last message and unread badge. OnMessageReceived and OnEnable then refresh
 * those from the stored conversation. A tap hands the conversation to the nearest
 * ConversationListPanel above the row. SetConversation must run before OnMessageReceived, because
 * that method reads the conversation without a null check; OnEnable checks for null itself.
 */
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows.Chat_Conversation {
    /// <summary>
    /// One row of the conversation list: the other player's name and portrait, the last message and
    /// the unread count. Tapping it opens the conversation through the list it stands in.
    /// </summary>
    public class ComponentPanelConversation : MonoBehaviour {
        public Text nameText;
        public Text lastMessageText;
        public Text timeText;
        public Image portraitImage;
        public GameObject unreadPanel;
        public Text unreadCountText;
        public Button selectButton;

        private Conversation conversation;

        public Conversation Conversation {
            get { return conversation; }
        }

        public virtual void Start() {
            selectButton.onClick.AddListener(OnSelectClick);
        }

        public virtual void OnEnable() {
            if (conversation != null) {
                UpdateUnreadMessageDisplay();
            }
        }

        public virtual void SetConversation(Conversation conversation) {
            this.conversation = conversation;
            // The name resolves to the Conversation type here, so this calls the static
            // GetTargetName with the new conversation.
            nameText.text = Conversation.GetTargetName(conversation);
            // TargetIcon is cast to HeroAvatarType to choose the thumbnail sprite name.
            string iconName = EnumUtils.GetHeroThumbnailAvatarSpriteName((HeroAvatarType) conversation.TargetIcon);
            portraitImage.sprite = ResourceManager.GetHeroThumbnailSpriteResource(iconName);
            Message message = conversation.GetMostRecentMessage();
            lastMessageText.text = message != null ? message.GetCorrectLanguageContent() : string.Empty;
            UpdateUnreadMessageDisplay();
        }

        public virtual void OnMessageReceived() {
            Message message = conversation.GetMostRecentMessage();
            lastMessageText.text = message != null ? message.GetCorrectLanguageContent() : string.Empty;
            UpdateUnreadMessageDisplay();
        }

        protected void UpdateUnreadMessageDisplay() {
            int unreadCount = conversation.UnreadMessageCount();
            // At zero the badge is hidden, but its text is still written, so it reads "0".
            unreadPanel.SetActive(unreadCount > 0);
            unreadCountText.text = unreadCount.ToString();
        }

        private void OnSelectClick() {
            // Searches the parents; a row with no ConversationListPanel above it ignores the tap.
            ConversationListPanel listPanel = GetComponentInParent<ConversationListPanel>();
            if (listPanel != null && conversation != null) {
                listPanel.SelectConversation(conversation);
            }
        }
    }
}
