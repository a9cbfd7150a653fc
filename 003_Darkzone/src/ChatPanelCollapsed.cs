/*
 * Keeps the collapsed chat line in step with the chat manager. ParentAwake stores the session's
 * manager, subscribes five handlers and draws the current state. Every handler ends in ShowLast,
 * which picks its source by room: the current player's most recent conversation for the messages
 * room, or the last chat of the room's channel for any other room. Handlers drop events for rooms
 * other than the active one, except the room change, which redraws for the new room. OnDestroy
 * removes the same handlers from the stored manager.
 */
using System;
using MeltaTro.ChatSystem;
using MeltaTro.Data;
using UI.Windows.Chat_Message;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD's closed chat: one line with the newest chat of the active room (the newest message in the
/// messages room), and the button that opens the chat.
/// </summary>
public class ChatPanelCollapsed : MonoBehaviour
{
    public Button expandButton;
    public ComponentPanelCollapsedChatMessage lastChatMessage;

    private ChatManager chatManager;

    /// <summary>
    /// Called from the chat panel's Awake, so the line follows the chat while this is hidden.
    /// </summary>
    public void ParentAwake()
    {
        GameSession session = GameSession.GetCurrentSession();
        if (session == null)
        {
            // With no session, chatManager stays null, no handler is subscribed, and OnDestroy
            // returns early.
            return;
        }
        chatManager = session.chatManager;
        chatManager.ChatPollEvent += OnChatPoll;
        chatManager.ChatMessageEvent += OnChatMessage;
        chatManager.MessageEvent += OnMessageChanged;
        chatManager.IncomingMessageEvent += OnIncomingMessage;
        chatManager.RoomChangedEvent += OnRoomChanged;
        // Draws the line once now, because the events only report later changes.
        ShowLast(chatManager.ActiveRoom);
    }

    private void ShowLast(ChatRoomType roomType)
    {
        // The messages room is read from the player's conversations, not from a channel.
        if (roomType == ChatRoomType.Message)
        {
            Player player = Player.GetCurrentPlayer();
            Conversation conversation = player != null ? player.GetMostRecentConversation() : null;
            Message message = conversation != null ? conversation.GetMostRecentMessage() : null;
            // The line is hidden when there is no player, no conversation or no message.
            lastChatMessage.gameObject.SetActive(message != null);
            if (message != null)
            {
                lastChatMessage.Init(message);
            }
            return;
        }

        Channel channel = chatManager.GetChannel(roomType);
        // A missing channel or an empty chat list hides the line instead of indexing into it.
        bool hasChat = channel != null && channel.chat.Count > 0;
        lastChatMessage.gameObject.SetActive(hasChat);
        if (hasChat)
        {
            // The newest chat is the last element; with 3 chats that is index 2.
            lastChatMessage.Init(channel.chat[channel.chat.Count - 1], roomType);
        }
    }

    private void OnChatPoll(ChatPollEventArgs chatPollEvent, Channel channel)
    {
        if (chatPollEvent.chatRoomType == chatManager.ActiveRoom)
        {
            ShowLast(chatManager.ActiveRoom);
        }
    }

    private void OnChatMessage(ChatRoomType roomType, Channel channel, Chat chat)
    {
        if (roomType == chatManager.ActiveRoom)
        {
            ShowLast(roomType);
        }
    }

    private void OnMessageChanged(object sender, EventArgs e)
    {
        if (chatManager.ActiveRoom == ChatRoomType.Message)
        {
            ShowLast(ChatRoomType.Message);
        }
    }

    private void OnIncomingMessage(Message message)
    {
        OnMessageChanged(this, EventArgs.Empty);
    }

    private void OnRoomChanged(object sender, EventArgs e)
    {
        // Takes the new room from the event arguments, not from ActiveRoom; the cast fails unless
        // the arguments are ChatRoomEventArgs.
        ShowLast(((ChatRoomEventArgs) e).ChatRoomType);
    }

    public void OnDestroy()
    {
        // Mirrors the early return in ParentAwake: nothing was subscribed, so there is nothing to
        // remove.
        if (chatManager == null)
        {
            return;
        }
        chatManager.ChatPollEvent -= OnChatPoll;
        chatManager.ChatMessageEvent -= OnChatMessage;
        chatManager.MessageEvent -= OnMessageChanged;
        chatManager.IncomingMessageEvent -= OnIncomingMessage;
        chatManager.RoomChangedEvent -= OnRoomChanged;
    }
}
