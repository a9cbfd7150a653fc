/*
 * Handles a chat event that arrives as EventArgs from a sender.
 */
using System;

namespace BelsaNex.ClientUnity.Net.Notifications {
  public interface IChatEventProcessor {
    void HandleEvent(System.Object sender, EventArgs chatEvent);
  }
}
