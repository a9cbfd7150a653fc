using System;
using MeltaTro.ChatSystem;
using MeltaTro.Data;
using UI.Windows.Chat_Conversation;
using UnityEngine;

/// <summary>
/// The HUD's chat: its collapsed bar, or its expanded panel with the rooms. The HUD hides it while a
/// window or a selection takes the screen, and the realm room is open while the HUD shows the realm.
/// </summary>
public class ChatPanel : MonoBehaviour
{
    public ChatPanelCollapsed chatPanelCollapsed;
    public ChatPanelExpanded chatPanelExpanded;

    /// <summary>
    /// Raised with ConversationPanelOpenConversationEventArgs when a conversation is opened in the
    /// expanded panel.
    /// </summary>
    public event EventHandler ConversationOpenEvent;

    public void Awake()
    {
        chatPanelCollapsed.expandButton.onClick.AddListener(ExpandChatPanel);
        chatPanelExpanded.collapseButton.onClick.AddListener(CollapseChatPanel);
        chatPanelCollapsed.ParentAwake();
        chatPanelExpanded.ParentAwake();
        ConversationOpenEvent += chatPanelExpanded.messageRoomPanel.OnConversationPanelStateEvent;
    }

    /// <summary>
    /// Shows the chat as it was left: the expanded panel when it is open, else the collapsed bar.
    /// </summary>
    public void ShowChatPanel()
    {
        if (!chatPanelExpanded.gameObject.activeSelf)
        {
            chatPanelCollapsed.gameObject.SetActive(true);
        }
    }

    public void HideChatPanel()
    {
        chatPanelCollapsed.gameObject.SetActive(false);
        chatPanelExpanded.gameObject.SetActive(false);
    }

    public void ExpandChatPanel()
    {
        chatPanelCollapsed.gameObject.SetActive(false);
        chatPanelExpanded.gameObject.SetActive(true);
    }

    public void CollapseChatPanel()
    {
        chatPanelExpanded.gameObject.SetActive(false);
        chatPanelCollapsed.gameObject.SetActive(true);
    }

    /// <summary>
    /// Opens the realm's room; a player whose city has no realm yet has none to open.
    /// </summary>
    public void TryEnableRealmChat()
    {
        Player player = Player.GetCurrentPlayer();
        GameSession session = GameSession.GetCurrentSession();
        if (player == null || session == null || !player.realmUID.HasUniqueId())
        {
            return;
        }
        chatPanelExpanded.realmButton.gameObject.SetActive(true);
        session.chatManager.CreateChannel(ChatRoomType.Realm);
    }

    /// <summary>
    /// Leaves the realm's room for the alliance's, or for the messages without an alliance.
    /// </summary>
    public void DisableRealmChat()
    {
        Player player = Player.GetCurrentPlayer();
        GameSession session = GameSession.GetCurrentSession();
        if (player == null || session == null)
        {
            return;
        }
        chatPanelExpanded.realmButton.gameObject.SetActive(false);
        ChatManager manager = session.chatManager;
        if (manager.ActiveRoom == ChatRoomType.Realm)
        {
            manager.SetActiveRoom(player.HasAlliance() ? ChatRoomType.Alliance : ChatRoomType.Message);
        }
    }

    /// <summary>
    /// After the city moved to another realm (by the relocate item of that subtype), the realm's room
    /// follows it.
    /// </summary>
    public void HandleRealmRelocate(string itemSubtype)
    {
        GameSession session = GameSession.GetCurrentSession();
        if (session != null)
        {
            session.chatManager.OnRealmChanged();
        }
    }

    /// <summary>
    /// Opens the conversation in the messages room of the expanded panel, its input holding the
    /// initial message (none when null).
    /// </summary>
    public void OpenConversation(ConversationWrapper conversationWrapper, string initialMessage)
    {
        GameSession session = GameSession.GetCurrentSession();
        if (session != null)
        {
            session.chatManager.SetActiveRoom(ChatRoomType.Message);
        }
        ExpandChatPanel();
        if (ConversationOpenEvent != null)
        {
            ConversationOpenEvent(this, new ConversationPanelOpenConversationEventArgs(conversationWrapper, initialMessage));
        }
    }
}
