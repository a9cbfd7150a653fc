/*
 * Mobile chat view for one conversation that sends typed text as a direct message. Edits to the
 * input field enable or disable the send button according to content validity. The send button and
 * submitting the field both go through the same send path. A successful send also adds the
 * conversation to the current player's list if it is missing, and the field is cleared after every
 * attempt with valid content.
 */
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

namespace UI.Windows.Chat_Conversation {
    public class MobileMessageConversationPanel : MessageConversationPanel {
        public override void Start() {
            base.Start();

            messageInputField.onValueChanged.AddListener(OnMessageChanged);
            messageInputField.AddEndEditSubmit(DoSendMessage);

            sendButton.GetButton().onClick.AddListener(OnSendClick);
        }

        public override void Init(ConversationWrapper conversationWrapper, string initialMessage, bool isTargetBlocked) {
            // Returns before base.Init when the wrapper or its conversation is missing, or when
            // there is no current player, so the panel is left untouched.
            if (conversationWrapper == null || conversationWrapper.conversation == null) {
                LogUtils.LogError("Conversation should not be null!");
                return;
            }

            Player player = Player.GetCurrentPlayer();
            if (player == null) {
                return;
            }

            base.Init(conversationWrapper, initialMessage, isTargetBlocked);

            messageInputField.text = initialMessage != null ? initialMessage : string.Empty;
            // Any non-null initial message enables the send button, without the content check that
            // later edits go through.
            sendButton.UpdateButton(initialMessage != null);
        }

        private void OnMessageChanged(string text) {
            sendButton.UpdateButton(Chat.IsContentValid(text));
        }

        private void OnSendClick() {
            DoSendMessage(messageInputField.text);
        }

        private void DoSendMessage(string text) {
            if (Chat.IsContentValid(text) && conversationWrapper != null && conversationWrapper.conversation != null) {
                Conversation conversation = conversationWrapper.conversation;

                BaseTask sendTask = new ChatMessageTask(ChatRoomType.Message, text, conversation.Target, false);
                if (!sendTask.Execute()) {
                    LogUtils.LogWarning("Failed to send message.");
                } else {
                    Player player = Player.GetCurrentPlayer();
                    // The conversation is only added when missing, so repeated sends in a new
                    // conversation do not list it twice.
                    if (!player.conversations.Contains(conversation)) {
                        player.AddConversation(conversation);
                    }
                }

                messageInputField.text = string.Empty;
            }
        }

        protected override void HandleBlockedTarget(bool isTargetBlocked) {
            base.HandleBlockedTarget(isTargetBlocked);
        }
    }
}
