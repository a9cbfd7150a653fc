/*
 * Shows one of three chat rooms at a time: realm, alliance or messages. The view switches when the
 * chat manager reports a room change, not directly when a button is clicked. ParentAwake wires the
 * buttons, subscribes to the chat manager's events and fills the text areas from chats the
 * channels already hold. OnDestroy removes the same five handlers. Poll, message, translate and
 * clear events are routed by room type to the realm or alliance area, and events for the messages
 * room are dropped here.
 */
using System;
using System.Collections.Generic;
using MeltaTro.ChatSystem;
using MeltaTro.Data;
using UI.Windows.Chat_Conversation;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD's open chat: the realm's and the alliance's chats and the messages room, one at a time
/// by the chat manager's active room, with the input for the chat rooms. It follows the chat
/// manager from the HUD's start, also while it is closed: the polled chats, new and translated
/// chats, and the alliance room cleared on leaving the alliance.
/// </summary>
public class ChatPanelExpanded : MonoBehaviour
{
    public ChatExpandedTextAreaPanel realmChatPanel;
    public ChatExpandedTextAreaPanel allianceChatPanel;
    public MessageRoomPanel messageRoomPanel;
    public ChatInputPanel chatInputPanel;
    public Button realmButton;
    public Button allianceButton;
    public Button messageButton;
    public Button collapseButton;

    /// <summary>
    /// Stays null when ParentAwake finds no session, so SetActiveRoom and OnDestroy check it before
    /// use.
    /// </summary>
    private ChatManager chatManager;

    /// <summary>
    /// Called from the chat panel's Awake, so the rooms follow the chat while this is still hidden.
    /// </summary>
    public void ParentAwake()
    {
        realmChatPanel.roomType = ChatRoomType.Realm;
        allianceChatPanel.roomType = ChatRoomType.Alliance;
        ListenToScroll(realmChatPanel);
        ListenToScroll(allianceChatPanel);
        messageRoomPanel.ParentAwake();

        // The buttons only ask the manager to change room; the panels switch when RoomChangedEvent
        // comes back through OnRoomChanged, so the view always follows the manager's active room.
        realmButton.onClick.AddListener(() => SetActiveRoom(ChatRoomType.Realm));
        allianceButton.onClick.AddListener(() => SetActiveRoom(ChatRoomType.Alliance));
        messageButton.onClick.AddListener(() => SetActiveRoom(ChatRoomType.Message));

        GameSession session = GameSession.GetCurrentSession();
        if (session == null)
        {
            // Without a session the buttons stay wired but do nothing, no events are subscribed
            // and the panels keep their scene visibility.
            return;
        }
        chatManager = session.chatManager;
        chatManager.ChatPollEvent += OnChatPoll;
        chatManager.ChatMessageEvent += OnChatMessage;
        chatManager.ChatTranslateEvent += OnChatTranslate;
        chatManager.ClearChatRoomEvent += OnClearChatRoom;
        chatManager.RoomChangedEvent += OnRoomChanged;

        // Chats polled before the HUD was made are in the channels already.
        ShowPolled(realmChatPanel, chatManager.RealmChannel);
        ShowPolled(allianceChatPanel, chatManager.AllianceChannel);
        // Shows the room that was already active before the handlers were subscribed, which the
        // room-changed event does not report.
        ShowRoom(chatManager.ActiveRoom);
    }

    private static void ListenToScroll(ChatExpandedTextAreaPanel chatArea)
    {
        chatArea.scrollRect.onContentEnter.AddListener(chatArea.OnEnterCallback);
        chatArea.scrollRect.onContentExit.AddListener(chatArea.OnExitCallback);
    }

    private static void ShowPolled(ChatExpandedTextAreaPanel chatArea, Channel channel)
    {
        if (channel != null && channel.IsPolled)
        {
            // The area gets a copy of the channel's list, so whatever it does with that list
            // leaves the channel's own list unchanged.
            chatArea.HandleChatPoll(new List<Chat>(channel.chat));
        }
    }

    private void SetActiveRoom(ChatRoomType roomType)
    {
        // A click on the room already shown sends nothing to the manager.
        if (chatManager != null && chatManager.ActiveRoom != roomType)
        {
            chatManager.SetActiveRoom(roomType);
        }
    }

    private void ShowRoom(ChatRoomType roomType)
    {
        realmChatPanel.gameObject.SetActive(roomType == ChatRoomType.Realm);
        allianceChatPanel.gameObject.SetActive(roomType == ChatRoomType.Alliance);
        messageRoomPanel.gameObject.SetActive(roomType == ChatRoomType.Message);
        // The input panel is shown for both text rooms and hidden only for messages, e.g. Realm
        // shows the realm area and the input, while Message shows the message room alone.
        chatInputPanel.gameObject.SetActive(roomType != ChatRoomType.Message);
    }

    private ChatExpandedTextAreaPanel GetChatArea(ChatRoomType roomType)
    {
        switch (roomType)
        {
            case ChatRoomType.Realm: return realmChatPanel;
            case ChatRoomType.Alliance: return allianceChatPanel;
            // Message and any other room type have no text area here, so every handler below
            // ignores events for them.
            default: return null;
        }
    }

    private void OnChatPoll(ChatPollEventArgs chatPollEvent, Channel channel)
    {
        ChatExpandedTextAreaPanel chatArea = GetChatArea(chatPollEvent.chatRoomType);
        if (chatArea != null)
        {
            chatArea.HandleChatPoll(new List<Chat>(channel.chat));
        }
    }

    private void OnChatMessage(ChatRoomType roomType, Channel channel, Chat chat)
    {
        ChatExpandedTextAreaPanel chatArea = GetChatArea(roomType);
        if (chatArea != null)
        {
            chatArea.AddChat(chat);
        }
    }

    private void OnChatTranslate(ChatTranslateEventArgs chatTranslateEvent)
    {
        ChatExpandedTextAreaPanel chatArea = GetChatArea(chatTranslateEvent.chatRoomType);
        if (chatArea != null)
        {
            chatArea.UpdateChat(chatTranslateEvent.Chat);
        }
    }

    private void OnClearChatRoom(ChatRoomType roomType)
    {
        ChatExpandedTextAreaPanel chatArea = GetChatArea(roomType);
        if (chatArea != null)
        {
            chatArea.Purge();
        }
    }

    private void OnRoomChanged(object sender, EventArgs e)
    {
        // Assumes the event always carries ChatRoomEventArgs; any other args type makes this cast
        // throw.
        ShowRoom(((ChatRoomEventArgs) e).ChatRoomType);
    }

    public void OnDestroy()
    {
        // Mirrors ParentAwake's early return: with no chat manager nothing was subscribed, so
        // there is nothing to remove.
        if (chatManager == null)
        {
            return;
        }
        chatManager.ChatPollEvent -= OnChatPoll;
        chatManager.ChatMessageEvent -= OnChatMessage;
        chatManager.ChatTranslateEvent -= OnChatTranslate;
        chatManager.ClearChatRoomEvent -= OnClearChatRoom;
        chatManager.RoomChangedEvent -= OnRoomChanged;
    }
}
