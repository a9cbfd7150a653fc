/*
 * Builds one row for each of the current player's conversations, with the most recent activity
 * first, and keeps the rows current while the panel is enabled. OnEnable rebuilds through
 * Populate, then subscribes to the chat manager's new-conversation and message events and to the
 * player's conversation events. OnDisable removes the same handlers, so the two lists of
 * subscriptions must stay matched. A message refreshes the row of its conversation, or adds a row
 * if none exists; a delete event removes the row. A tap on a row comes back through
 * SelectConversation to whoever listens to ConversationPanelEvent.
 */
using System;
using System.Collections.Generic;
using MeltaTro.ChatSystem;
using MeltaTro.Data;
using UI.Windows.Chat_Event;
using UnityEngine;

namespace UI.Windows.Chat_Conversation {
    /// <summary>
    /// The player's conversations, the most recent first. The rows are made anew each time the list
    /// shows, and follow new conversations, messages, reads and deletes while it shows. Selecting a
    /// row raises ConversationPanelEvent with SelectConversation.
    /// </summary>
    public class ConversationListPanel : MonoBehaviour {
        public GameObject conversationPrefab;
        public Transform contentTransform;

        /// <summary>
        /// The rows this panel made. Populate clears them, FindPanel searches them, and a delete
        /// removes a row from the list before destroying it.
        /// </summary>
        protected List<GameObject> spawnedConversations = new List<GameObject>();

        public event EventHandler ConversationPanelEvent;

        public virtual void OnEnable() {
            // Rows added later by events are appended at the end, outside the sorted order.
            Populate();

            GameSession session = GameSession.GetCurrentSession();
            if (session != null) {
                session.chatManager.IncomingConversationEvent += OnIncomingConversation;
                session.chatManager.IncomingMessageEvent += OnIncomingMessage;
                session.chatManager.MessageEvent += OnMessageEvent;
            }
            PlayerEvents.HandlePlayerEvents(events => events.ConversationEvent += OnConversationEvent);
        }

        public virtual void OnDisable() {
            GameSession session = GameSession.GetCurrentSession();
            if (session != null) {
                session.chatManager.IncomingConversationEvent -= OnIncomingConversation;
                session.chatManager.IncomingMessageEvent -= OnIncomingMessage;
                session.chatManager.MessageEvent -= OnMessageEvent;
            }
            PlayerEvents.HandlePlayerEvents(events => events.ConversationEvent -= OnConversationEvent);
        }

        protected void Populate() {
            UnityUtils.ClearGameObjectList(spawnedConversations);
            Player player = Player.GetCurrentPlayer();
            if (player == null) {
                return;
            }

            // Sorts a copy, so player.conversations keeps its own order.
            List<Conversation> conversations = new List<Conversation>(player.conversations);
            // Comparing b to a gives descending order: a last message sent at 200 sorts ahead of
            // one sent at 150.
            conversations.Sort((a, b) => GetLastSentTime(b).CompareTo(GetLastSentTime(a)));
            for (int i = 0; i < conversations.Count; ++i) {
                AddConversation(conversations[i]);
            }
        }

        private static long GetLastSentTime(Conversation conversation) {
            Message message = conversation.GetMostRecentMessage();
            // A conversation with no messages sorts by the time it was created.
            return message != null ? message.SentTime : conversation.CreatedTime;
        }

        protected virtual void AddConversation(Conversation conversation) {
            GameObject panel = CreateConversationPanel();
            spawnedConversations.Add(panel);
            // Assumes the prefab carries a ComponentPanelConversation.
            panel.GetComponent<ComponentPanelConversation>().SetConversation(conversation);
        }

        protected GameObject CreateConversationPanel() {
            return UnityUtils.InstantiateFromPrefab(conversationPrefab, contentTransform);
        }

        public void SelectConversation(Conversation conversation) {
            if (ConversationPanelEvent != null) {
                ConversationPanelEvent(this, new ConversationPanelEvent(ConversationPanelEventType.SelectConversation, conversation));
            }
        }

        private ComponentPanelConversation FindPanel(Conversation conversation) {
            for (int i = 0; i < spawnedConversations.Count; ++i) {
                ComponentPanelConversation panel = spawnedConversations[i].GetComponent<ComponentPanelConversation>();
                // Compares references, so a different object for the same chat won't match.
                if (panel != null && panel.Conversation == conversation) {
                    return panel;
                }
            }
            return null;
        }

        private void OnIncomingConversation(Conversation conversation) {
            // Conversations that already have a row are skipped, so a repeated event adds no
            // duplicate.
            if (FindPanel(conversation) == null) {
                AddConversation(conversation);
            }
        }

        private void OnIncomingMessage(Message message) {
            Player player = Player.GetCurrentPlayer();
            // Finds the conversation by sender and target in the player's list; a message with no
            // known conversation is dropped.
            Conversation conversation = player != null ? player.conversations.Find(conv => conv.IsMatchingConversation(message.Sender, message.Target)) : null;
            if (conversation == null) {
                return;
            }
            ComponentPanelConversation panel = FindPanel(conversation);
            if (panel != null) {
                panel.OnMessageReceived();
            } else {
                // A known conversation that has no row yet gets one, appended at the end.
                AddConversation(conversation);
            }
        }

        private void OnMessageEvent(object sender, EventArgs e) {
            // Sent messages take the same path as incoming ones; the cast expects
            // MessageEventArgs.
            OnIncomingMessage(((MessageEventArgs) e).Message);
        }

        /// <summary>
        /// A deleted conversation leaves the list.
        /// </summary>
        private void OnConversationEvent(object sender, EventArgs e) {
            ConversationEventArgs args = (ConversationEventArgs) e;
            ComponentPanelConversation panel = FindPanel(args.Conversation);
            // Other event types, and conversations with no row, are ignored.
            if (panel != null && args.EventType == ConversationEventType.Delete) {
                // Removed from the list before Destroy, so FindPanel no longer finds it.
                spawnedConversations.Remove(panel.gameObject);
                Destroy(panel.gameObject);
            }
        }
    }
}
