/*
 * Sends one chat line or direct message and, on success, rebuilds it locally and fires it as a
 * player event. The room type picks the command: direct messages go to the player interface,
 * alliance chat goes to the alliance interface as chat or chat_alert, and every other room goes to
 * the realm interface. Validate applies per-room rules first. On reply, the room type decides
 * whether a Message or a Chat is built, and the server's content and id take precedence over local
 * values.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data.Task;
using LitJson;
using MeltaTro.Data;

public class ChatMessageTask : BaseTask
{
    private const string chatCommand = "chat";
    private const string chatAlertCommand = "chat_alert";
    private const string messageCommand = "message";

    private ChatRoomType roomType;
    private string content;
    /// <summary>
    /// Its meaning depends on the room type: the recipient for Message and the realm for Realm. It
    /// is not sent for Alliance.
    /// </summary>
    private long targetUid;
    private bool isAlert;

    public ChatMessageTask(ChatRoomType roomType, string content, long targetUid, bool isAlert = false)
    {
        this.roomType = roomType;
        this.content = content;
        this.targetUid = targetUid;
        this.isAlert = isAlert;
    }

    protected string GetCommandString()
    {
        switch(roomType)
        {
            case ChatRoomType.Message:
            return CommandInterface.Player + messageCommand;
            case ChatRoomType.Alliance:
            if (isAlert)
            {
                return CommandInterface.Alliance + chatAlertCommand;
            }
            return CommandInterface.Alliance + chatCommand;
        }

        // Reached by Realm and by any room type not listed in the switch.
        return CommandInterface.Realm + chatCommand;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder param_builder = new HttpPostParamBuilder();

        switch(roomType)
        {
            case ChatRoomType.Message:
            param_builder.AddParam("target_uid", targetUid);
            break;
            case ChatRoomType.Realm:
            param_builder.AddParam("realm_uid", targetUid);
            break;
        }
        // The text is sent under the key chat for every room type, including direct messages.
        param_builder.AddParam(chatCommand, content);
        
        // RecoverableSyncError is set on every chat command.
        var command = new NetCommand(GetCommandString(), param_builder.ToString()) { RecoverableSyncError = true };
        return command;
    }

    public override bool Validate()
    {
        if(content == null)
        {
            return false;
        }

        var player = Player.GetCurrentPlayer();
        if(player == null)
        {
            return false;
        }

        switch(roomType)
        {
            case ChatRoomType.Alliance:
            // Alliance chat needs an alliance, and an alert also needs the rank's chat_alert
            // permission.
            if(!player.allianceUID.HasUniqueId())
            {
                return false;
            }
            if(isAlert && !player.AllianceRank.HasPermission(chatAlertCommand))
            {
                return false;
            }
            break;
            case ChatRoomType.Realm:
            // Realm chat with targetUid 0 is rejected, and so is a direct message to the player's
            // own uid.
            if(targetUid == 0)
            {
                return false;
            }
            break;
            case ChatRoomType.Message:
            if(player.UniqueId == targetUid)
            {
                return false;
            }
            break;
        }

        // The content check from Chat runs last, after the room checks.
        if(!Chat.IsContentValid(content))
        {
            return false;
        }

        return true;
    }

    protected override bool OnExecute()
    {
        return true;
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        var player = Player.GetCurrentPlayer();
        if(player == null)
        {
            return;
        }

        var jsonData = request.JsonData;
        var jsonDataData = jsonData.Get("data");
        if(jsonDataData != null)
        {
            switch(roomType)
            {
                case ChatRoomType.Message:
                OnRequestReceivedMessage(player, jsonDataData);
                break;
                default:
                OnRequestReceivedChat(player, jsonDataData);
                break;
            }
            return;
        }

        // Reached only when the reply has no data object; no event fires in that case.
        LogUtils.LogError("No data object attached to chat event [roomType=" + roomType + "]");
    }

    private void OnRequestReceivedMessage(Player player, JsonData jsonData)
    {
        Message message = new Message(messageCommand, messageCommand);
        message.Sender = player.UniqueId;
        message.Target = targetUid;
        // The sender is the local player, and the time is the server clock when the reply is
        // handled, not when the message was sent.
        message.SentTime = TimerManager.GetServerTimeSeconds();
        
        var contentData = jsonData.Get("content");
        if(contentData != null)
        {
            message.Content = contentData.GetString();
        }
        else
        {
            message.Content = content;
        }

        // Marked read because the current player is the sender.
        message.Read = true;
        PlayerEvents.FireMessageEvent(new MessageEventArgs(message));
    }

    private void OnRequestReceivedChat(Player player, JsonData jsonData)
    {
        Chat newChat = new Chat(chatCommand, chatCommand);
        newChat.Sender = player.UniqueId;
        newChat.SenderName = player.GetDisplayName();
        
        var contentData = jsonData.Get("content");
        if(contentData != null)
        {
            newChat.Content = contentData.GetString();
        }
        else
        {
            newChat.Content = content;
        }

        // The id stays unset when the reply omits it.
        var idData = jsonData.Get("id");
        if(idData != null)
        {
            newChat.Id = idData.GetLong();
        }

        newChat.Display = (isAlert) ? ChatDisplayType.Alert : ChatDisplayType.Regular;

        if(player.GetHero() != null)
        {
            newChat.Icon = player.GetHero().Icon;
        }

        // Tag and rank are copied only when the player has an alliance, so lines from players
        // without one carry neither.
        if(player.HasAlliance())
        {
            newChat.AllianceTag = player.NetworkAlliance.Tag;
            newChat.AllianceRankSubtype = player.AllianceRank.Subtype;
        }

        newChat.SentTime = TimerManager.GetServerTimeSeconds();

        PlayerEvents.FireChatEvent(new ChatMessageEventArgs(newChat, roomType, targetUid));
    }
}
