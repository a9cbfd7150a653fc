/*
 * Maps server event type strings to event objects and fills them from JSON. ParseEvent creates an
 * empty event of the class chosen by CreateNetworkEvent, then lets JsonParserUtils populate it
 * from the payload. CreateNotificationEvent separately decides which types also get a notification
 * object. Unknown types become a generic NetworkEvent and get no notification object.
 */
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Net;
using LitJson;
using BelsaNex.ClientUnity.Net.Event;

namespace Darkzone.Net
{
    public class NetworkEventParser : INetworkEventParser
    {
        private const string TypeNotificationPlayer = "player_notification";
        private const string TypeNotificationAlliance = "alliance_notification";
        private const string TypePlayerMessage = "player_message";
        private const string TypePlayerCache = "player_cache";
        private const string TypePlayerReward = "player_reward";
        private const string TypeAllianceHelp = "alliance_help";
        private const string TypeAllianceHelpRemove = "alliance_help_remove";
        private const string TypePlayerHelp = "player_help";
        private const string TypePlayerStationedUnits = "player_stationed_unit";
        private const string TypePlayerThirdParty = "player_third_party";
        private const string TypeRealm = "realm";

        /// <summary>
        /// The event is created before parsing, so its class decides which JSON fields are read;
        /// the global MoldManager is used for the parse.
        /// </summary>
        public AbstractNetworkEvent ParseEvent(string eventType, JsonData eventData)
        {
            AbstractNetworkEvent networkEvent = CreateNetworkEvent(eventType);

            JsonParserUtils.ParseObject(BelsaNex.ClientUnity.Data.MoldManager.Get(), networkEvent, eventData);

            return networkEvent;
        }

        private AbstractNetworkEvent CreateNetworkEvent(string type)
        {
            switch (type)
            {
                // Player and alliance notifications share the generic NetworkEvent; their
                // notification object comes from CreateNotificationEvent.
                case TypeNotificationPlayer:
                    return new NetworkEvent();
                case TypeNotificationAlliance:
                    return new NetworkEvent();
                case TypePlayerMessage:
                    return new NetworkMessageEvent();
                case TypePlayerCache:
                    return new NetworkPlayerCacheEvent();
                case TypePlayerReward:
                    return new NetworkPlayerRewardEvent();
                case TypeAllianceHelp:
                    return new NetworkAllianceHelpEvent();
                case TypeAllianceHelpRemove:
                    return new NetworkAllianceHelpRemoveEvent();
                case TypePlayerHelp:
                    return new NetworkPlayerHelpEvent();
                case TypePlayerStationedUnits:
                    return new NetworkStationedUnitsEvent();
                case TypePlayerThirdParty:
                    return new NetworkPlayerThirdPartyEvent();
                // Realm events are parsed by NetworkRealmEventPacketHandler into
                // NetworkRealmEvent. This path logs an error but still returns a generic event, so
                // the caller gets an object.
                case TypeRealm:
                    LogUtils.LogError("Failed to parse realm event, see: ParseRealmEvent()");
                    return new NetworkEvent();
                default:
                    return new NetworkEvent();
            }
        }

        /// <summary>
        /// Returns a notification object only for the player and alliance notification types. Every
        /// other type, listed or not, yields null, so callers must handle null.
        /// </summary>
        public AbstractNotificationEvent CreateNotificationEvent(string type)
        {
            switch (type)
            {
                case TypeNotificationPlayer:
                    return new NetworkNotificationEvent();
                case TypeNotificationAlliance:
                    return new NetworkNotificationEvent();
                case TypePlayerMessage:
                case TypeAllianceHelp:
                case TypePlayerHelp:
                    // these events have their own notification handling 
                    return null;
                default:
                    return null;
            }
        }
    }
}
