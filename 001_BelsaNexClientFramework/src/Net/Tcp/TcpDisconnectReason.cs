/*
 * Why a TCP connection ended; RECONNECT and TimeOut share one value.
 */
namespace BelsaNex.ClientFramework.Net.Tcp {
	public enum TcpDisconnectReason : int {
		Error, 
        Desync, 
        UnableToConnect,
        ConnectionDropped,
        ConnectionDisabled,
        TimeOut,
        RECONNECT = TimeOut
	}
}
