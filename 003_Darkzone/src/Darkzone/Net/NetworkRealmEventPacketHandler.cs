/*
 * Turns a server "realm" event into a NetworkRealmEventArgs and raises it on the shared
 * NetworkEventHandler, which makes this handler the path that produces realm events.
 */
using BelsaNex.ClientUnity.Net.Event;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Net;
using BelsaNex.ClientUnity.Data.Utils;
using LitJson;
using UnityEngine;

namespace Darkzone.Net
{
    public class NetworkRealmEventPacketHandler : INetworkEventPacketHandler
    {
        private NetworkEventHandler eventHandler;

        public NetworkRealmEventPacketHandler(NetworkEventHandler eventHandler)
        {
            this.eventHandler = eventHandler;
        }

        public void ParseEvent(MoldManager moldManager, JsonData networkData)
        {
            JsonData data = networkData.Get("data");
            // Missing or non-object data drops the event without firing anything.
            if (data == null || !data.IsObject)
            {
                return;
            }

            NetworkRealmEvent realmEvent = new NetworkRealmEvent();
            // Unlike the chat handler, this parses the whole "data" object into the event rather
            // than a nested field.
            JsonParserUtils.ParseObject(moldManager, realmEvent, data);
            eventHandler.FireRealmEvent(this, new NetworkRealmEventArgs(realmEvent));
        }

        public void Dispose()
        {
        }

        public void Reset()
        {
        }

        public bool HandlesEventType(string type)
        {
            return type == "realm";
        }
    }
}
