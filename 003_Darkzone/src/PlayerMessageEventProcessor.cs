/*
 * Files an incoming chat message into the current player's conversations. The other party is the
 * target when the player sent the message and the sender otherwise. An existing conversation with
 * that party gets the message and a message event. A missing conversation is built from the
 * "conversation" mold, stored, and announced as New once the party's name and icon are known; when
 * that party isn't loaded yet, a ConversationNameCallback waits on the player container's
 * PlayerRetrieved event to fill them in.
 */
using BelsaNex.ClientUnity.Net;
using BelsaNex.ClientUnity.Net.Notifications;
using MeltaTro.Data;
using UnityEngine;
using BelsaNex.ClientUnity.Data;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Net.Event;

public class PlayerMessageEventProcessor : INetEventProcessor
{
    public void HandleEvent(object sender, AbstractNetworkEvent networkEvent)
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }

        NetworkMessageEvent messageEvent = networkEvent as NetworkMessageEvent;
        MessageMold message = messageEvent.messageMold;

        // If we sent the message, take the target; otherwise, take the sender
        long targetUID = message.target;
        if (message.sender != player.UniqueId)
        {
            targetUID = message.sender;
        }

        // Check if we already have a conversation with this person
        List<Conversation> conversations = player.conversations;
        Conversation conversation = conversations.Find(conv => conv.Target == targetUID);

        // If we don't, make one
        if (conversation == null)
        {
            // The message is added and the conversation stored before the name lookup, so it
            // already holds the message when the New event fires, now or later.
            conversation = (Conversation)MoldManager.Get().GetMold<ConversationMold>("conversation");
            conversation.Target = targetUID;
            conversation.AddMessage((Message)message);
            player.AddConversation(conversation);

            // Find the name for this new conversation
            PlayerContainer container = Player.GetContainer(targetUID);
            Player retrievedPlayer = container.LookupPlayer();
            if (retrievedPlayer == null)
            {
                ConversationNameCallback nameCallback = new ConversationNameCallback(conversation);
                // The New event is deferred until the callback runs.
                container.PlayerRetrieved += nameCallback.Callback;
            }
            else
            {
                conversation.TargetName = retrievedPlayer.Name;
                conversation.TargetIcon = retrievedPlayer.HeroIcon;
                PlayerEvents.FireConversationEvent(new ConversationEventArgs(ConversationEventType.New, conversation));
            }
        }
        // If we do, add the message to the conversation
        else
        {
            Message mess = (Message)message;
            conversation.AddMessage(mess);
            PlayerEvents.FireConversationEvent(new ConversationMessageEventArgs(mess, conversation));
        }
    }

    /// <summary>
    /// Holds a conversation that is waiting for a name. Its Callback detaches itself from the
    /// container at once, then sets the name and icon and fires the New event only if the retrieved
    /// player's id matches the target.
    /// </summary>
    internal class ConversationNameCallback
    {
        public Conversation conversation;

        public ConversationNameCallback(Conversation conversation)
        {
            this.conversation = conversation;
        }

        public void Callback(object sender, System.EventArgs e)
        {
            PlayerContainer container = Player.GetContainer(conversation.Target);
            container.PlayerRetrieved -= Callback;
            
            Player targetPlayer = sender as Player;
            if (targetPlayer.UniqueId == conversation.Target)
            {
                conversation.TargetName = targetPlayer.Name;
                conversation.TargetIcon = targetPlayer.HeroIcon;
                PlayerEvents.FireConversationEvent(new ConversationEventArgs(ConversationEventType.New, conversation));
                PlayerEvents playerEvents = PlayerEvents.Get();
                
                if (playerEvents != null)
                {
                    // Also removes the handler from PlayerUpdateEvent; in C#, removing a handler
                    // that was never added has no effect.
                    playerEvents.PlayerUpdateEvent -= Callback;
                }
            }
        }
    }
}
