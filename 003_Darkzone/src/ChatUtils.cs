using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using UI.Windows.Chat_Conversation;
using UnityEngine;

/// <summary>
/// Helpers of the chat: private conversations begun from other screens, and how many chats a room keeps.
/// </summary>
public static class ChatUtils
{
    public static void BeginConversation(MonoBehaviour source, Player target)
    {
        BeginConversation(source, target, null);
    }

    /// <summary>
    /// Opens the conversation with the target in the HUD's chat, a new one when there is none yet; the
    /// screen it was begun from closes when it is a window, so that the chat shows.
    /// </summary>
    public static void BeginConversation(MonoBehaviour source, Player target, string initialMessage)
    {
        Player player = Player.GetCurrentPlayer();
        UIController controller = UIController.GetUIController();
        if (player == null || target == null || controller == null || target.UniqueId == player.UniqueId)
        {
            return;
        }

        Conversation conversation = player.conversations.Find(existing => existing.Target == target.UniqueId);
        bool isNewConversation = conversation == null;
        if (isNewConversation)
        {
            conversation = (Conversation) MoldManager.Get().GetMold<ConversationMold>("conversation");
            conversation.Target = target.UniqueId;
            conversation.TargetName = target.Name;
            conversation.TargetIcon = target.HeroIcon;
        }

        if (source is IPanel)
        {
            ActivityManager.Close(false);
        }
        ChatPanel chatPanel = controller.mainHudPanel.GetCurrentHUD().chatPanel;
        chatPanel.OpenConversation(new ConversationWrapper(conversation, isNewConversation), initialMessage);
    }

    /// <summary>
    /// The number of chats a room keeps: its channel's limit (its channel mold's before it is made); the
    /// messages room keeps the conversation limit.
    /// </summary>
    public static int GetLimit(ChatRoomType roomType)
    {
        if (roomType == ChatRoomType.Message)
        {
            return PlayerUtils.GetConversationLimit();
        }
        GameSession session = GameSession.GetCurrentSession();
        Channel channel = session != null ? session.chatManager.GetChannel(roomType) : null;
        if (channel != null)
        {
            return channel.Limit;
        }
        ChannelMold mold = MoldManager.Get().GetMold<ChannelMold>(roomType == ChatRoomType.Alliance ? "alliance" : "realm");
        return mold != null ? mold.limit : 0;
    }
}
