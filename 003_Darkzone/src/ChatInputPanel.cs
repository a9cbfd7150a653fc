/*
 * Drives the chat text box and send button for alliance and realm rooms. Typing enables the button
 * only when Chat.IsContentValid passes and, for alliance rooms, the player has an alliance; room
 * or conversation-panel changes re-run that check after half a second. Enter and the button both
 * reach DoChat, which sends a ChatMessageTask. For an alliance message with push alert on, DoChat
 * instead opens a confirm panel, whose own send button later clears the input. Subclasses extend
 * this through HandleOnRoomChanged, OnTaskExecute and the virtual OnValueChanged and DoChat.
 */
using System;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.UI;
using MeltaTro.ChatSystem;
using MeltaTro.Data;
using MeltaTro.UI;
using BelsaNex.ClientFramework.Net.Command;
using UnityEngine;
using UI.Windows.Chat_Alert;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Config;
using BelsaNex.ClientFramework.Net.Common;
using Utils;

public class ChatInputPanel : MonoBehaviour
{
    public ChatPanel chatPanel;
    public SubmitInputField chatInputField;
    public MessageSendButton sendButton;

    public PushAlertPanel pushAlertPanel;
    public PushAlertConfirmPanel pushAlertConfirmPanel;

    public void Awake()
    {
        chatInputField.onValueChanged.AddListener(OnValueChanged);
        chatInputField.AddEndEditSubmit(DoChat);
        sendButton.GetButton().onClick.AddListener(OnSubmit);
        pushAlertConfirmPanel.sendButton.onClick.AddListener(OnSendPushClick);

        GameSession gameSession = GameSession.GetCurrentSession();
        // The room event is hooked only when a session exists, and the button starts disabled
        // until text is typed.
        if (gameSession != null)
        {
            gameSession.chatManager.RoomChangedEvent += OnRoomChanged;
        }
        chatPanel.chatPanelExpanded.messageRoomPanel.ConversationPanelStateEvent += OnConversationPanelStateEvent;
        sendButton.UpdateButton(false);
    }

    protected virtual void OnValueChanged(string text)
    {
        Player currentPlayer = Player.GetCurrentPlayer();
        UIController uiController = UIController.GetUIController();
        if (!ValidateAct(currentPlayer, uiController))
        {
            return;
        }
        ChatRoomType roomType = ChatManager.GetActiveRoom();
        // Any other room type leaves the button in its current state.
        switch (roomType)
        {
            case ChatRoomType.Alliance:
                sendButton.UpdateButton(Chat.IsContentValid(text) && currentPlayer.allianceUID.HasUniqueId());
                break;
            case ChatRoomType.Realm:
                sendButton.UpdateButton(Chat.IsContentValid(text));
                break;
            default:
                break;
        }
    }

    private void OnRoomChanged(object sender, EventArgs e)
    {
        // Invoke finds DelayedOnValueChanged by its string name, so renaming that method silently
        // stops the delayed check.
        Invoke("DelayedOnValueChanged", 0.5f);
        HandleOnRoomChanged();
    }

    protected virtual void HandleOnRoomChanged()
    {

    }

    private void OnConversationPanelStateEvent(object sender, EventArgs e)
    {
        Invoke("DelayedOnValueChanged", 0.5f);
    }

    private void DelayedOnValueChanged()
    {
        OnValueChanged(chatInputField.text);
    }

    private void OnSubmit()
    {
        string chatMessage = chatInputField.text;
        DoChat(chatMessage);
    }

    protected bool ValidateAct(Player player, UIController uiController)
    {
        if(player == null)
        {
            return false;
        }
        if(uiController == null)
        {
            return false;
        }
        return true;
    }

    protected virtual void DoChat(string chatMessage)
    {
        Player player = Player.GetCurrentPlayer();
        UIController uiController = UIController.GetUIController();
        if (!ValidateAct(player, uiController))
        {
            return;
        }
        
        if (!Chat.IsContentValid(chatMessage))
        {
            return;
        }
        
        ChatRoomType roomType = ChatManager.GetActiveRoom();
        switch (roomType)
        {
            case ChatRoomType.Alliance:
                // An alert needs the push panel to be active, able to alert and toggled on. In
                // that case the confirm panel takes over and nothing is sent here.
                bool alert = pushAlertPanel.gameObject.activeSelf && pushAlertPanel.CanAlert && pushAlertPanel.IsToggledOn;
                if (!alert)
                {
                    HandleTask(new ChatMessageTask(ChatRoomType.Alliance, chatMessage, player.NetworkAlliance.UID.GetUniqueId(), false));
                    CleanupAfterSend();
                }
                else
                {
                    pushAlertConfirmPanel.Init(chatMessage);
                    pushAlertConfirmPanel.gameObject.SetActive(true);
                }
                break;
            case ChatRoomType.Realm:
                HandleTask(new ChatMessageTask(ChatRoomType.Realm, chatMessage, player.realmUID.GetUniqueId(), false));
                CleanupAfterSend();
                break;
        }
    }

    protected void OnSendPushClick()
    {
        // The input is cleared here only after the confirm panel's send button is clicked, and the
        // push toggle is switched off.
        CleanupAfterSend();
        pushAlertPanel.SetPushActive(false);
    }

    protected void CleanupAfterSend()
    {
        chatInputField.text = string.Empty;
    }

    protected bool HandleTask(BelsaNex.ClientUnity.Data.Task.BaseTask task)
    {
        // If Execute fails, only a warning is logged and the text stays in the box. On success
        // OnTaskExecute runs, and the failure handler is attached only then.
        if (!task.Execute())
        {
            LogUtils.LogWarning("Failed to send chat.");
            return false;
        }
        OnTaskExecute();
        task.RequestFailedEvent += OnMessageFailed;
        return true;
    }

    protected virtual void OnTaskExecute()
    {

    }

    private void OnMessageFailed(object sender, EventArgs e)
    {
        NetCommandRequest request = sender as NetCommandRequest;
        // Nothing is shown when the sender is not a request or when alliance chat is muted.
        // Client-safe errors show the disconnect description, filtered messages show their own,
        // and any other error shows nothing.
        if (request == null || request.Error == Error.AllianceChatMuted)
        {
            return;
        }

        if (ErrorUtils.IsClientSafeError(request.Error))
        {
            string title = LanguageContext.GetScriptLanguageEntry("error_text");
            string description = ErrorDescriptions.Instance.Get(Error.Disconnect);
            NotificationBox.Show(title,
                                description,
                                NotificationStyle.Error,
                                BelsaNex.ClientUnity.UI.NotificationBoxDisplayType.DeepLight,
                                NotificationButtonStyle.DefaultButtonOk);
        }
        else if (request.Error == Error.AllianceChatFiltered)
        {
            string title = LanguageContext.GetScriptLanguageEntry("error_text");
            string description = ErrorDescriptions.Instance.Get(Error.AllianceChatFiltered);
            NotificationBox.Show(title, 
                                description, 
                                NotificationStyle.Error, 
                                BelsaNex.ClientUnity.UI.NotificationBoxDisplayType.DeepLight, 
                                NotificationButtonStyle.DefaultButtonOk);
        }
    }
}
