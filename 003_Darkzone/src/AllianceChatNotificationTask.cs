/*
 * Asks the server to share a notification in the alliance chat and echoes the resulting message
 * into the local alliance chat room. Validate allows only shareable notifications and players who
 * belong to an alliance, and the request sends just the notification id. OnExecute changes nothing
 * locally, so the chat message appears only after the server replies. From the reply's data
 * element, the task builds a system-display chat message attributed to the current player and
 * stamped with the server time. It then fires that message as a chat event for the player's
 * alliance room.
 */
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Threading;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Prerequisite;
using BelsaNex.ClientUnity.Data.Task;
using LitJson;
using MeltaTro.Data;
using System;

public class AllianceChatNotificationTask : BaseTask
{
    private readonly Notification notification;

    public EventHandler ResultsReceived;

    public AllianceChatNotificationTask(Notification notification) : base()
    {
        this.notification = notification;
    }
    
    protected override bool OnExecute()
    {
        return true;
    }

    public override bool Validate()
    {
        Player player = Player.GetCurrentPlayer();
        
        if(!notification.IsShareable())
            return false;

        if (!player.HasAlliance())
            return false;

        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder paramBuilder = new HttpPostParamBuilder();

        paramBuilder.AddParam("notification_id", notification.Id);
        
        return new NetCommand(CommandInterface.Alliance + "chat_notification", paramBuilder.ToString());
    }
    
    protected override void OnRequestReceived(NetCommandRequest request)
    {
        base.OnRequestReceived(request);

        JsonData jsonData = request.JsonData;
        JsonData dataElement = jsonData.Get("data");
        if(dataElement != null)
        {
            Player player = Player.GetCurrentPlayer();
            
            // The text comes from the server's data.content rather than from the notification
            // object, so the displayed message matches what the server returned.
            Chat chatMessage = new MeltaTro.Data.Chat("chat", "chat");
            chatMessage.Sender = player.UniqueId;
            chatMessage.SenderName = player.GetDisplayName();
            chatMessage.SentTime = TimerManager.GetServerTimeSeconds();
            JsonData contentElement = dataElement.Get("content");
            chatMessage.Content = contentElement.GetString();
            chatMessage.Display = ChatDisplayType.System;
            
            JsonData idElement = dataElement.Get("id");
            // The message id is optional. When the reply omits it, Id keeps whatever the Chat
            // constructor set.
            if (idElement != null)
            {
                chatMessage.Id =  idElement.GetLong();
            }
            
            // The room is addressed by the player's alliance unique id, the same alliance
            // membership Validate required.
            PlayerEvents.FireChatEvent(new ChatMessageEventArgs(chatMessage, ChatRoomType.Alliance, player.allianceUID.GetUniqueId()));

        }
    }

    protected override void OnRequestFailed(NetCommandRequest request)
    {
        base.OnRequestFailed(request);
    }
}
