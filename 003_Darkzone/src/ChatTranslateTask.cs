/*
 * Requests a translation of one existing chat line into a given language and publishes the
 * translated line as a ChatTranslateEventArgs player event. Validate needs a current player, an
 * alliance for alliance chat, nonzero channel and chat ids, and a language that UILanguageUtils
 * supports. The request goes to the channel interface. The reply's data is parsed as a ChatMold
 * and fired together with the original room, channel, chat id and language, which tie it to the
 * line it translates.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Data;
using LitJson;
using MeltaTro.Data;
using Utils;

public class ChatTranslateTask : BaseTask
{
    private const string command = "translate";

    private ChatRoomType roomType;
    private long channelUid;
    private long chatId;
    private string language;

    public ChatTranslateTask(ChatRoomType roomType, long channelUid, long chatId, string language)
    {
        this.roomType = roomType;
        this.channelUid = channelUid;
        this.chatId = chatId;
        this.language = language;
    }

    public override bool Validate()
    {
        var player = Player.GetCurrentPlayer();
        if(player == null)
        {
            return false;
        }

        // Only alliance chat adds a membership check; other rooms go straight to the id checks.
        switch(roomType)
        {
            case ChatRoomType.Alliance:
            if(!player.allianceUID.HasUniqueId())
            {
                return false;
            }
            break;
        }

        if(channelUid == 0)
        {
            return false;
        }

        if(chatId == 0)
        {
            return false;
        }

        if(language == null)
        {
            return false;
        }

        if(!UILanguageUtils.IsSupportedLanguage(language))
        {
            return false;
        }

        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder param_builder = new HttpPostParamBuilder();
        param_builder.AddParam("channel_uid", channelUid);
        param_builder.AddParam("chat_id", chatId);
        param_builder.AddParam("language", language);

        var command = new NetCommand(CommandInterface.Channel + ChatTranslateTask.command, param_builder.ToString(), true);
        return command;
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
            Chat chat = (Chat)data.ParseBaseObject<ChatMold>(MoldManager.Get(), false);
            // A reply whose data can't be parsed into a Chat is dropped without logging.
            if(chat != null)
            {
                PlayerEvents.FireChatEvent(new ChatTranslateEventArgs(chat, roomType, channelUid, chatId, language));
            }
        }
        else
        {
            LogUtils.LogWarning("Failed to find key [data] on received JsonData");
            return;
        }
    }
}
