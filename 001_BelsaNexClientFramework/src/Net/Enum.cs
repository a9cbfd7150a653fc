/*
 * TCP connection states, with upper-case aliases sharing values, and delegates for desync and
 * connection-ready events.
 */
namespace BelsaNex.ClientFramework.Net {
    public enum TcpConnectionState : int {
        Disconnected, Authenticating, Connecting, Connected, LoginRequest, Ready,
        CONNECTED = Connected, CREDENTIALS_REQUIRED = LoginRequest, ESTABLISHED = Ready
    }

    public delegate void DesyncEvent(object source, Event.DesyncEventArgs eventArgs);
    public delegate void ConnectionReadyEvent(bool resetCallHistory);
}
