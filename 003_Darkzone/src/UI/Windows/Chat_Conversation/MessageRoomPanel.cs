/*
 * Switches the messages room between the conversation list, a single conversation and the manage
 * state. Every change goes through OnConversationPanelStateEvent. It hides the current state's
 * panel, stores the new state, fills the conversation panel when the args open a conversation,
 * shows the new state's panel, sets the back button, and forwards the same args. Manage maps to no
 * panel here, so entering it only hides the previous panel. A tap in the list arrives through
 * ConversationPanelEvent and opens that conversation.
 */
using System;
using MeltaTro.Data;
using UI.Windows.Chat_Event;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows.Chat_Conversation {
    /// <summary>
    /// The messages room of the expanded chat: the conversation list, one conversation, or the manage
    /// screen, one at a time by the panel state. Every change of state raises
    /// ConversationPanelStateEvent with the new and the previous state.
    /// </summary>
    public class MessageRoomPanel : MonoBehaviour {
        public ConversationListPanel conversationListPanel;
        public MessageConversationPanel conversationPanel;
        public Button manageButton;
        public Button backButton;

        /// <summary>
        /// Starts at ConversationList, which matches the panels ParentAwake switches on.
        /// </summary>
        protected ConversationPanelState panelState = ConversationPanelState.ConversationList;

        public event EventHandler ConversationPanelStateEvent;

        public ConversationPanelState PanelState {
            get { return panelState; }
        }

        /// <summary>
        /// Called from the expanded chat's Awake, so the room is ready while it is still hidden.
        /// </summary>
        public virtual void ParentAwake() {
            conversationListPanel.ConversationPanelEvent += OnConversationPanelEvent;
            manageButton.onClick.AddListener(OnManageClick);
            backButton.onClick.AddListener(OnBackClick);
            // Shows the list and hides the conversation, so what is visible agrees with
            // panelState.
            conversationPanel.gameObject.SetActive(false);
            conversationListPanel.gameObject.SetActive(true);
            backButton.gameObject.SetActive(false);
        }

        public void OpenConversation(ConversationWrapper conversationWrapper, string initialMessage) {
            // Goes through the same handler as any change of state, so the previous panel is
            // hidden first.
            OnConversationPanelStateEvent(this, new ConversationPanelOpenConversationEventArgs(conversationWrapper, initialMessage));
        }

        public void SetPanelState(ConversationPanelState state) {
            // The args carry the new state, with the current one as the previous; for example,
            // going from the list to Manage records ConversationList as the previous state.
            OnConversationPanelStateEvent(this, new ConversationPanelStateEventArgs(state, panelState));
        }

        /// <summary>
        /// Takes the state the event names; an open-conversation event first fills the conversation
        /// panel with its conversation and initial message.
        /// </summary>
        public void OnConversationPanelStateEvent(object sender, EventArgs e) {
            // The cast accepts ConversationPanelStateEventArgs and its subclasses.
            ConversationPanelStateEventArgs args = (ConversationPanelStateEventArgs) e;
            // Must run before panelState changes, because DeactivatePanel finds its panel from the
            // current state.
            DeactivatePanel();
            panelState = args.State;

            ConversationPanelOpenConversationEventArgs openArgs = args as ConversationPanelOpenConversationEventArgs;
            if (openArgs != null) {
                Conversation conversation = openArgs.ConversationWrapper.conversation;
                // Whether the target is blocked is checked against the current player each time a
                // conversation opens.
                bool isTargetBlocked = Player.IsTargetBlocked(Player.GetCurrentPlayer(), conversation.Target);
                conversationPanel.Init(openArgs.ConversationWrapper, openArgs.InitialMessage, isTargetBlocked);
            }

            // The panel is shown only after Init has filled it.
            ActivatePanel();
            // Back shows in every state except the list.
            backButton.gameObject.SetActive(panelState != ConversationPanelState.ConversationList);
            if (ConversationPanelStateEvent != null) {
                ConversationPanelStateEvent(this, args);
            }
        }

        protected virtual void DeactivatePanel() {
            GameObject panel = GetStatePanel();
            if (panel != null) {
                panel.SetActive(false);
            }
        }

        protected virtual void ActivatePanel() {
            GameObject panel = GetStatePanel();
            if (panel != null) {
                panel.SetActive(true);
            }
        }

        private GameObject GetStatePanel() {
            switch (panelState) {
                case ConversationPanelState.ConversationList:
                    return conversationListPanel.gameObject;
                case ConversationPanelState.Conversation:
                    return conversationPanel.gameObject;
                default:
                    // Manage and any other state have no panel here, so nothing is shown or hidden
                    // for them.
                    return null;
            }
        }

        private void OnConversationPanelEvent(object sender, EventArgs e) {
            ConversationPanelEvent panelEvent = (ConversationPanelEvent) e;
            if (panelEvent.EventType == ConversationPanelEventType.SelectConversation) {
                // Makes a new wrapper each time and passes no initial message.
                OpenConversation(new ConversationWrapper(panelEvent.Conversation), null);
            }
        }

        private void OnManageClick() {
            SetPanelState(ConversationPanelState.Manage);
        }

        private void OnBackClick() {
            SetPanelState(ConversationPanelState.ConversationList);
        }
    }
}
