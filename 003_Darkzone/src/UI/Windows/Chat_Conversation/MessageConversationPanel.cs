/*
 * Shows one conversation as message bubbles and keeps it current. Init stores the wrapper, sets
 * the title, applies the blocked state, rebuilds the bubbles from conversation.messages and marks
 * the conversation read. OnEnable and OnDisable subscribe to and unsubscribe from the chat
 * manager's sent and incoming message events. Those events append a bubble only when the message
 * matches the shown conversation. The player's own messages use one prefab; the other side's
 * messages use the other.
 */
using System;
using System.Collections.Generic;
using MeltaTro.Data;
using UI.Windows.Chat_Message;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows.Chat_Conversation {
    /// <summary>
    /// One conversation: its messages, oldest first, and the input to answer. Showing it marks the
    /// conversation read; the messages sent or received while it shows are added. A blocked target
    /// can't be written to.
    /// </summary>
    public class MessageConversationPanel : MonoBehaviour {
        public Text titleText;
        public InputField messageInputField;
        public MessageSendButton sendButton;
        public GameObject blockedPanel;
        public Transform contentTransform;
        public GameObject playerMessagePrefab;
        public GameObject otherMessagePrefab;

        /// <summary>
        /// Set by Init and null until then; IsShownConversation checks for that.
        /// </summary>
        protected ConversationWrapper conversationWrapper;

        private List<GameObject> spawnedMessages = new List<GameObject>();

        public virtual void Start() {
        }

        public virtual void Init(ConversationWrapper conversationWrapper, string initialMessage, bool isTargetBlocked) {
            this.conversationWrapper = conversationWrapper;
            Conversation conversation = conversationWrapper.conversation;
            titleText.text = Conversation.GetTargetName(conversation);
            HandleBlockedTarget(isTargetBlocked);

            // Clears the old bubbles, so a panel reused for another conversation shows only the
            // new conversation's messages.
            UnityUtils.ClearGameObjectList(spawnedMessages);
            for (int i = 0; i < conversation.messages.Count; ++i) {
                AddMessage(conversation.messages[i]);
            }
            MarkRead();
        }

        protected virtual void HandleBlockedTarget(bool isTargetBlocked) {
            blockedPanel.SetActive(isTargetBlocked);
            messageInputField.interactable = !isTargetBlocked;
            sendButton.UpdateButton(false);
        }

        public void OnEnable() {
            GameSession session = GameSession.GetCurrentSession();
            if (session != null) {
                session.chatManager.MessageEvent += OnMessageEvent;
                session.chatManager.IncomingMessageEvent += OnIncomingMessage;
            }
        }

        public void OnDisable() {
            GameSession session = GameSession.GetCurrentSession();
            if (session != null) {
                session.chatManager.MessageEvent -= OnMessageEvent;
                session.chatManager.IncomingMessageEvent -= OnIncomingMessage;
            }
        }

        private void AddMessage(Message message) {
            Player player = Player.GetCurrentPlayer();
            Conversation conversation = conversationWrapper.conversation;
            // The sender is compared with the player's UniqueId to choose the side and the prefab;
            // any other sender is drawn as the other party.
            bool isPlayerSender = message.Sender == player.UniqueId;
            GameObject messageObject = UnityUtils.InstantiateFromPrefab(isPlayerSender ? playerMessagePrefab : otherMessagePrefab, contentTransform);
            spawnedMessages.Add(messageObject);
            ComponentMessageMessage messageComponent = messageObject.GetComponent<ComponentMessageMessage>();
            if (isPlayerSender) {
                // The player's bubble shows the player's current name, icon and VIP level.
                messageComponent.Init(player.GetDisplayName(), new MessageWrapper(message), player.HeroIcon, player.GetDisplayVipLevel());
            } else {
                // The other side's bubble uses the target fields stored on the conversation.
                messageComponent.Init(conversation.TargetName, new MessageWrapper(message), conversation.TargetIcon, conversation.TargetVipLevel);
            }
        }

        private bool IsShownConversation(Message message) {
            return conversationWrapper != null && conversationWrapper.conversation != null
                && conversationWrapper.conversation.IsMatchingConversation(message.Sender, message.Target);
        }

        private void OnMessageEvent(object sender, EventArgs e) {
            Message message = ((MessageEventArgs) e).Message;
            // Sent messages are appended without a call to MarkRead, unlike incoming ones.
            if (IsShownConversation(message)) {
                AddMessage(message);
            }
        }

        private void OnIncomingMessage(Message message) {
            if (IsShownConversation(message)) {
                AddMessage(message);
                // An incoming message for the open conversation is marked read at once.
                MarkRead();
            }
        }

        private void MarkRead() {
            Conversation conversation = conversationWrapper.conversation;
            // The task runs only when something is unread, so repeated calls do nothing.
            if (conversation.HasUnreadMessages()) {
                new MarkConversationReadTask(conversation).Execute();
            }
        }
    }
}
