/*
 * Pairs a ChatMold with an int channel id, whereas ChatPollEventArgs stores its channel id as a
 * long.
 */
using System;
using BelsaNex.ClientUnity.Data;

public class NetworkChatEventArgs : EventArgs
{

    public readonly int channelUid;
    public readonly ChatMold chat;

    public NetworkChatEventArgs(int channelUid, ChatMold chat)
    {
        this.channelUid = channelUid;
        this.chat = chat;
    }
}
