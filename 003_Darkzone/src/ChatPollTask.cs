/*
 * Polls alliance or realm chat for lines after a given id and publishes them as a
 * ChatPollEventArgs player event. The two short constructors fix the room: without a realm uid it
 * is alliance chat, and with one it is realm chat. The request carries last_id and limit, plus
 * realm_uid for realm chat. The reply's chat array is parsed into molds, sorted by id, trimmed per
 * room by GetChatList and fired with the uid from the reply.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Data;
using LitJson;
using MeltaTro.Data;

public class ChatPollTask : BaseTask
{
    private const string command = "chat_poll";

    private ChatRoomType roomType;
    private long lastID;
    private int limit;
    private long realmUID;

    /// <summary>
    /// A realmUID of 0 does no harm here because alliance polls never send it.
    /// </summary>
    public ChatPollTask(long lastID, int limit)
        : this(ChatRoomType.Alliance, lastID, limit, 0)
    {
        
    }

    public ChatPollTask(long lastID, int limit, long realmUID)
        : this(ChatRoomType.Realm, lastID, limit, realmUID)
    {

    }

    public ChatPollTask(ChatRoomType roomType, long lastID, int limit, long realmUID)
    {
        this.roomType = roomType;
        this.lastID = lastID;
        this.realmUID = realmUID;
        this.limit = limit;
    }

    protected string GetCommandString()
    {
        switch (roomType)
        {
            case ChatRoomType.Alliance:
                return CommandInterface.Alliance;
        }

        // Every room other than Alliance, including Message, uses the realm interface.
        return CommandInterface.Realm;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder param_builder = new HttpPostParamBuilder();
        if (roomType == ChatRoomType.Realm)
        {
            param_builder.AddParam("realm_uid", realmUID);
        }
        param_builder.AddParam("last_id", lastID);
        param_builder.AddParam("limit", limit);

        var command = new NetCommand(GetCommandString() + ChatPollTask.command, param_builder.ToString()) {};
        return command;
    }

    public override bool Validate()
    {
        var player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return false;
        }

        switch (roomType)
        {
            case ChatRoomType.Alliance:
                if (!player.allianceUID.HasUniqueId())
                {
                    return false;
                }
                break;
            case ChatRoomType.Realm:
                // A realm poll with uid 0 fails validation; other room types pass with just a
                // current player.
                if (realmUID == 0)
                {
                    return false;
                }
                break;
        }

        return true;
    }

    protected override bool OnExecute()
    {
        return true;
    }

    protected override void OnRequestReceived(NetCommandRequest request)
    {
        var jsonData = request.JsonData;
        var data = jsonData.Get("data");
        if(data != null)
        {
            var chatData = data.Get("chat");
            var uidData = data.Get("uid");
            // If either chat or uid is missing, nothing is fired and nothing is logged.
            if (chatData != null && uidData != null)
            {
                ChatMold[] chatMolds = chatData.ParseBaseObjectArray<ChatMold>(MoldManager.Get(), false);
                if (chatMolds != null)
                {
                    // Sorts ascending by id so the highest ids end up at the end, which is where
                    // GetChatList takes realm lines from.
                    Array.Sort(chatMolds, (a, b) =>
                    {
                        return a.id.CompareTo(b.id);
                    });
                    List<Chat> chatList = GetChatList(chatMolds);
                    // GetChatList returns null for rooms other than Alliance and Realm, and then
                    // no event is fired.
                    if (chatList != null)
                    {
                        long realmUID = uidData.GetLong();
                        PlayerEvents.FireChatEvent(new ChatPollEventArgs(chatList, roomType, realmUID));
                    }
                }
                else
                {
                    LogUtils.LogWarning("Could not parse any chatMolds from the received json!");
                    long realmUID = uidData.GetLong();
                    // An empty list is still fired when parsing yields nothing, so the event is
                    // raised in this case too.
                    PlayerEvents.FireChatEvent(new ChatPollEventArgs(new List<Chat>(), roomType, realmUID));
                }
            }
        }
        else
        {
            LogUtils.LogWarning("Failed to find key [data] on received JsonData");
            return;
        }
    }

    /// <summary>
    /// Alliance chat keeps every parsed line; realm chat keeps at most the 25 lines with the
    /// highest ids.
    /// </summary>
    private List<Chat> GetChatList(ChatMold[] chatMolds)
    {
        List<Chat> chatList;
        
        switch (roomType)
        {
            case ChatRoomType.Alliance:
                {
                    chatList = new List<Chat>(chatMolds.Length);
                    GameData.CopyArrayToList(chatMolds, chatList);
                    return chatList;
                }
            case ChatRoomType.Realm:
                {
                    int startIndex = chatMolds.Length - 1;
                    int endIndex = 0;
                    // For example, 40 lines give startIndex 39 and endIndex 15, so indices 15 to
                    // 39 are passed and the lowest ids are left out. With 25 or fewer lines,
                    // endIndex stays 0 and everything is passed.
                    if (chatMolds.Length > 25)
                    {
                       endIndex = chatMolds.Length - 25;
                    }
                    chatList = new List<Chat>(25);
                    GameData.CopyArrayToList(chatMolds, chatList, endIndex, startIndex);
                    return chatList;
                }
        }

        return null;
    }
}
