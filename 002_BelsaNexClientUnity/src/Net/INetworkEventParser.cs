/*
 * Turns an event type and its JSON data into a network event, and creates notification events by
 * type name.
 */
using BelsaNex.ClientFramework.Net;
using LitJson;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Net.Event;

namespace BelsaNex.ClientUnity.Net {
  public interface INetworkEventParser {
    AbstractNetworkEvent ParseEvent(string eventType, JsonData eventData);
    AbstractNotificationEvent CreateNotificationEvent(string type);
  }
}
