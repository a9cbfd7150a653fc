using System;
using LitJson;
using BelsaNex.ClientUnity.Data;

namespace BelsaNex.ClientUnity.Net {
  /// <summary>
  /// Parses one family of network events; Reset clears any state kept between events.
  /// </summary>
  public interface INetworkEventPacketHandler : IDisposable {
    void ParseEvent(MoldManager moldManager, JsonData networkData);
    void Reset();

    /**
     * If this NetworkEventPacketHandler can parse the event type, return true
     */
    bool HandlesEventType(string type);
  }
}
