/*
 * Handles a parsed network event that comes from a sender.
 */
using BelsaNex.ClientUnity.Net.Event;

namespace BelsaNex.ClientUnity.Net.Notifications {
  public interface INetEventProcessor {
    void HandleEvent(object sender, AbstractNetworkEvent networkEvent);
  }
}
