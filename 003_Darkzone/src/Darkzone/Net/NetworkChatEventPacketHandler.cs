/*
 * Turns a server "chat" event into a NetworkChatEventArgs and raises it on the shared
 * NetworkEventHandler. The payload's "data" object supplies the uid, and its nested "chat" object
 * is parsed into a ChatMold.
 */
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Net.Event;
using BelsaNex.ClientUnity.Net;
using BelsaNex.ClientUnity.Data.Utils;
using LitJson;

namespace Darkzone.Net
{
    public class NetworkChatEventPacketHandler : INetworkEventPacketHandler
    {
        private NetworkEventHandler eventHandler;

        public NetworkChatEventPacketHandler(NetworkEventHandler eventHandler)
        {
            this.eventHandler = eventHandler;
        }

        /// <summary>
        /// A missing or non-object "data" field drops the event without firing anything.
        /// </summary>
        public void ParseEvent(MoldManager moldManager, JsonData networkData)
        {
            JsonData data = networkData.Get("data");
            if (data == null || !data.IsObject)
            {
                return;
            }

            int uid = data.Get("uid").GetInt();

            ChatMold chatMold = new ChatMold();
            JsonParserUtils.ParseObject(moldManager, chatMold, data.Get("chat"));
            eventHandler.FireChatEvent(this, new NetworkChatEventArgs(uid, chatMold));
        }

        /// <summary>
        /// There is nothing to release or clear; the handler keeps no state beyond the event
        /// handler reference.
        /// </summary>
        public void Dispose()
        {
        }

        public void Reset()
        {
        }

        public bool HandlesEventType(string type)
        {
            return type == "chat";
        }
    }
}
